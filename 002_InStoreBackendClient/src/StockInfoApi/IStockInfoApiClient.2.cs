/*
 * Declares asynchronous stock lookups by store number and item id, returning one ItemStockInfo or
 * a sequence of StoreAvailableStock, each inside an InStoreApiResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockInfo;

namespace InStoreBackend.Client.StockInfoApi;

public interface IStockInfoApiClient
{
    Task<InStoreApiResponse<IEnumerable<StoreAvailableStock>>> GetStockInfoForOtherStores(int storeNo, long itemId);
    Task<InStoreApiResponse<ItemStockInfo>> GetStockInfoForItem(int storeNo, long itemId);
}
