/*
 * Declares asynchronous store lookups: one store by integer id or external number, several by
 * request, or a paged or complete list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;

namespace InStoreBackend.Client.StoreApi;

public interface IStoreApiClient
{
    Task<InStoreApiResponse<StoreInfo>> GetStoreById(int id);
	Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetStoreInfo(StoreInfoRequest requestModel);

    Task<InStoreApiResponse<StoreInfo>> GetStoreInfoByExternalNumber(string externalStoreNumber);

	/// <summary>
	/// top and skip default to 0 and filter to null, so GetStores() can be called with no
	/// arguments.
	/// </summary>
	Task<InStoreApiResponse<List<StoreInfo>>> GetStores(int top = 0, int skip = 0, string? filter = null);

    Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetAllStores();
}
