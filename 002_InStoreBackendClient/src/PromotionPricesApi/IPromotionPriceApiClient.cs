/*
 * One asynchronous lookup returns nullable ItemPromotionDetails, taking the item id before the
 * store number, the reverse of the price-info lookup.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Client.PromotionPricesApi;

public interface IPromotionPriceApiClient
{
    Task<InStoreApiResponse<ItemPromotionDetails?>> GetPromotionPriceOfItem(long itemId, int storeNo);
}
