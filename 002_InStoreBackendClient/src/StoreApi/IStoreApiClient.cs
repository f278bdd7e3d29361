/*
 * Declares store lookups by id, by external number, and by a request of store numbers, plus a
 * paged and filtered list and the full list.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StoreApi;

public interface IStoreApiClient
{
	Task<InStoreApiResponse<StoreInfo>> GetStoreById(int id);
	Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetStoreInfo(StoreInfoRequest requestModel);
	Task<InStoreApiResponse<StoreInfo>> GetStoreInfoByExternalNumber(string externalStoreNumber);
	Task<InStoreApiResponse<List<StoreInfo>>> GetStores(int top = 0, int skip = 0, string filter = null);
	Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetAllStores();
}
