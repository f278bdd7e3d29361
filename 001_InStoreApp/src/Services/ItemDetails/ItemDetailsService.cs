/*
 * Fetches item data from the item API and wraps every call in the base class's HandleApiCall. A
 * scan lookup finds a simple item by raw scan code, or by sales code when one is given. It then
 * loads the detailed item by that item's id for the current store. Each successful detail load is
 * converted to a DetailedItemModel and copied into the shared item details in app state. The other
 * lookups return the API result without touching app state.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreBackend.Client.ItemApi;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;
using InStoreBackend.Contracts.Items.Request;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemDetails;

public class ItemDetailsService : InStoreApiService, IItemDetailsService
{
    private readonly IItemApiClient itemApi;
    private readonly IAppState appState;

    public ItemDetailsService(IItemApiClient itemApiClient, IAppState appState, ILogger<ItemDetailsService> logger, IErrorPopupManager errorPopupManager)
        : base(errorPopupManager, logger)
    {
        itemApi = itemApiClient;
        this.appState = appState;
    }

    public async Task<DetailedItemModel?> GetItemDetailsFromScan(string scanString, string? salesCode = null)
    {
        // When a sales code is provided it wins, and scanString is not used for the lookup.
        SimpleItem? item = salesCode is null
            ? await GetSimpleItem(scanString)
            : await GetSimpleItemBySalesCode(salesCode);

        if (item is null)
        {
            return null;
        }

        return await GetItemDetails(item.Id);
    }

    public async Task<DetailedItemModel?> GetItemDetails(long itemId)
    {
        // Uses the store number of the store currently held in app state.
        var detailedItemResult = await HandleApiCall(() => itemApi.GetDetailedItem(itemId, appState.CurrentStore.State.StoreNumber));

        // A null result returns null and leaves the previous item details in app state unchanged.
        if (detailedItemResult is null)
        {
            return null;
        }

        var detailedItemModel = DetailedItemModel.FromBackendDetailedItem(detailedItemResult);
        SaveItemInAppState(detailedItemModel);

        return detailedItemModel;
    }

    ///<inheritdoc/>>
    public async Task<SimpleItem?> GetSimpleItem(string scanCode)
    {
        return await HandleApiCall(() => itemApi.GetSimpleItem(scanCode));
    }

    /// <inheritdoc/>>
    public async Task<SimpleItem?> GetSimpleItemBySalesCode(string scanCode)
    {
        return await HandleApiCall(() => itemApi.GetSimpleItemBySalesCode(scanCode));
    }

    /// <inheritdoc/>>
    public async Task<SimpleItem?> GetSimpleItemForPurchaseOrder(string scanCode, int storeId, string? supplierNo = null, CancellationToken cancellationToken = default)
    {
        return await HandleApiCall(() => itemApi.GetSimpleItemForPurchaseOrder(scanCode, storeId, supplierNo, cancellationToken));
    }

    /// <inheritdoc/>>
    public async Task<SimpleItem?> GetSimpleItemForPurchaseOrderBySalesCode(string salesCode, int storeId, string? supplierNo = null, CancellationToken cancellationToken = default)
    {
        return await HandleApiCall(() => itemApi.GetSimpleItemForPurchaseOrderBySalesCode(salesCode, storeId, supplierNo, cancellationToken));
    }

    /// <inheritdoc/>>
    public Task<IEnumerable<SimpleItemModel>?> GetAllItemsForModels(string modelNumber, string? color = null, string? size = null)
    {
        // Color and size are optional filters on the request; pass null to leave either one unset.
        return HandleApiCall(() => itemApi.GetItemsForModel(new GetAllItemsForModelRequest(modelNumber)
        {
            Color = color,
            Size = size,
        }));
    }

    private void SaveItemInAppState(DetailedItemModel detailedItem)
    {
        // Copies only these five parts into a new details object, which replaces the previous one
        // in app state.
        appState.ItemDetailsInfo.Set(new()
        {
            BaseItem = detailedItem.BaseItem,
            ItemInfo = detailedItem.ItemInfo,
            PurchaseInfo = detailedItem.PurchaseInfo,
            SupplierInfo = detailedItem.SupplierInfo,
            ImageUrls = detailedItem.ImageUrls,
        });
    }
}
