/*
 * Gets the promotion details of one item in one store by passing the item id and store number to
 * the promotion price API client inside the base class's HandleApiCall. It keeps no state of its
 * own.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreBackend.Client.PromotionPricesApi;
using InStoreBackend.Contracts.Items;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.PromotionPrice;

public class PromotionPriceService : InStoreApiService, IPromotionPriceService
{
    private IPromotionPriceApiClient _promotionPriceApiClient;

    public PromotionPriceService(
        IPromotionPriceApiClient promotionPriceApiClient, 
        IErrorPopupManager errorPopupManager, 
        ILogger<PromotionPriceService> logger) 
        : base(errorPopupManager, logger)
    {
        _promotionPriceApiClient = promotionPriceApiClient;
    }

    /// <summary>
    /// The null result from HandleApiCall is returned as is, so callers must check for null.
    /// </summary>
    public Task<ItemPromotionDetails?> GetPromotionPriceOfItem(long itemId, int storeNumber)
    {
        return HandleApiCall(() =>
            _promotionPriceApiClient.GetPromotionPriceOfItem(itemId, storeNumber));
    }
}
