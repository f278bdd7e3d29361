/*
 * One asynchronous lookup returns nullable PriceInfo for an item in a store, taking the store
 * number before the item id.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Client.PriceInfoApi;

public interface IPriceInfoApiClient
{
    Task<InStoreApiResponse<PriceInfo?>> GetPriceInfoForItemInStore(int storeNo, long itemId);
}
