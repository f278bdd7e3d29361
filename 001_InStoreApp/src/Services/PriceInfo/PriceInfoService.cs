/*
 * Looks up the store price of the item currently held in app state, stores it on that item and
 * returns it. It reads the item details and the current store number from IAppState. It calls the
 * price API through the base class's HandleApiCall and converts the response with
 * ItemPrice.Convert. It returns null if no base item is loaded or no price comes back.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Models.Price;
using ItemPrice = InStoreApp.Models.Price.ItemPrice;
using InStoreBackend.Client.PriceInfoApi;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.PriceInfo;

public class PriceInfoService : InStoreApiService, IPriceInfoService
{
    private IAppState _appState;
    private IPriceInfoApiClient _priceInfoApiClient;

    public PriceInfoService(
        IAppState appState, 
        IPriceInfoApiClient priceInfoApiClient, 
        IErrorPopupManager errorPopupManager, 
        ILogger<PriceInfoService> logger) 
        : base(errorPopupManager, logger)
    {
        _appState = appState;
        _priceInfoApiClient = priceInfoApiClient;
    }

    public async Task<ItemPrice?> GetPriceForItem()
    {
        var itemDetails = _appState.ItemDetailsInfo.State;
        var storeNo = _appState.CurrentStore.State.StoreNumber;
        // With no loaded base item there is no id to look up, so the API is not called at all.
        if(itemDetails?.BaseItem is null)
            return null;
        
        var priceInfo = await HandleApiCall(() => 
            _priceInfoApiClient.GetPriceInfoForItemInStore(storeNo, itemDetails.BaseItem.Id));

        if (priceInfo is null)
            return null;
        
        // The price is written onto the item-details object read from state, and that same object
        // is passed back to Set so the state holds the new price.
        itemDetails.BaseItem.PriceInfo = ItemPrice.Convert(priceInfo);
        _appState.ItemDetailsInfo.Set(itemDetails);
        return itemDetails.BaseItem.PriceInfo;
    }
}
