/*
 * Declares the stock queries for one item: its stock in a given store, and the stock available in
 * other stores.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockInfo;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockInfoApi;

public interface IStockInfoApiClient
{
	Task<InStoreApiResponse<IEnumerable<StoreAvailableStock>>> GetStockInfoForOtherStores(int storeNo, long itemId);

	Task<InStoreApiResponse<ItemStockInfo>> GetStockInfoForItem(int storeNo, long itemId);
}
