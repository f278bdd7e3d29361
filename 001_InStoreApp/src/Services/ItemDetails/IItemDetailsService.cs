/*
 * Looks up items at two levels of detail: a DetailedItemModel by id or scan, and a SimpleItem by
 * scan code, by sales code, or for a purchase order in a given store.
 */
namespace InStoreApp.Services.ItemDetails;

using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;

public interface IItemDetailsService
{
    Task<DetailedItemModel?> GetItemDetails(long itemId);

    Task<DetailedItemModel?> GetItemDetailsFromScan(string scanString, string? salesCode = null);

    Task<SimpleItem?> GetSimpleItem(string scanCode);

    Task<SimpleItem?> GetSimpleItemBySalesCode(string scanCode);

    /// <summary>
    /// Color and size are optional narrowing values; the whole result may be null.
    /// </summary>
    Task<IEnumerable<SimpleItemModel>?> GetAllItemsForModels(string modelNumber, string? color = null, string? size = null);

    /// <summary>
    /// Only the purchase-order lookups take a store id, an optional supplier number and a
    /// cancellation token.
    /// </summary>
    Task<SimpleItem?> GetSimpleItemForPurchaseOrder(string scanCode, int storeId, string? supplierNo = null, CancellationToken cancellationToken = default);

    Task<SimpleItem?> GetSimpleItemForPurchaseOrderBySalesCode(string salesCode, int storeId, string? supplierNo = null, CancellationToken cancellationToken = default);
}
