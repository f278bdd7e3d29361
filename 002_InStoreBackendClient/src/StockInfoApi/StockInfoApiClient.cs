/*
 * Maps both stock queries onto GET paths that take the store number, then the item id.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockInfo;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockInfoApi;

public class StockInfoApiClient : IStockInfoApiClient
{
	private readonly RestClient _client;

	public StockInfoApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "/api/stock/");
	}

	public Task<InStoreApiResponse<IEnumerable<StoreAvailableStock>>> GetStockInfoForOtherStores(int storeNo,
		long itemId)
	{
		return _client.GetAsJsonAsync<IEnumerable<StoreAvailableStock>>(
				$"foriteminotherstores/{storeNo}/{itemId}");
	}

	public Task<InStoreApiResponse<ItemStockInfo>> GetStockInfoForItem(int storeNo, long itemId)
	{
		return _client.GetAsJsonAsync<ItemStockInfo>($"foriteminstore/{storeNo}/{itemId}");
	}
}
