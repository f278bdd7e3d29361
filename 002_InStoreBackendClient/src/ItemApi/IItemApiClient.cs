/*
 * Declares asynchronous item lookups, each returning its payload inside InStoreApiResponse as a
 * nullable value. Each lookup accepts a CancellationToken that defaults when omitted. The three
 * purchase-order variants add an int storeId and an optional supplierNo to the plain search and
 * lookups by scan code and sales code.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;
using InStoreBackend.Contracts.Items.Request;

namespace InStoreBackend.Client.ItemApi;

public interface IItemApiClient
{
    /// <summary>
    /// When a caller omits top, it defaults to 10.
    /// </summary>
    Task<InStoreApiResponse<List<Item>?>> SearchItems(string searchQuery,
        int top = 10,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// The store number is required together with the long item id.
    /// </summary>
    Task<InStoreApiResponse<DetailedItem?>> GetDetailedItem(long id, int storeNumber,
        CancellationToken cancellationToken = default);

    Task<InStoreApiResponse<SimpleItem?>> GetSimpleItem(string scanCode, CancellationToken cancellationToken = default);

    Task<InStoreApiResponse<SimpleItem?>> GetSimpleItemBySalesCode(string salesCode,
        CancellationToken cancellationToken = default);

    Task<InStoreApiResponse<IEnumerable<SimpleItemModel>?>> GetItemsForModel(GetAllItemsForModelRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Because supplierNo defaults to null and top to 10, a caller may pass only the query and
    /// store id.
    /// </summary>
    Task<InStoreApiResponse<List<Item>?>> SearchItemsForPurchaseOrder(string searchQuery, int storeId,
        string supplierNo = null,
        int top = 10,
        CancellationToken cancellationToken = default);

    Task<InStoreApiResponse<SimpleItem?>> GetSimpleItemForPurchaseOrderBySalesCode(string salesCode,
        int storeId,
        string supplierNo = null,
        CancellationToken cancellationToken = default);

    Task<InStoreApiResponse<SimpleItem?>> GetSimpleItemForPurchaseOrder(string scanCode,
        int storeId,
        string supplierNo = null,
        CancellationToken cancellationToken = default);
}
