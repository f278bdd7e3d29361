/*
 * Maps the storage queries onto paths under api/storage/ that start with the store number.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Storages.Request;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StorageApi;

public class StorageApiClient : IStorageApiClient
{
	private readonly RestClient _client;

	public StorageApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "api/storage/");
	}

	public Task<InStoreApiResponse<IEnumerable<Storage>>> GetStorages(int storeNumber, GetStoragesRequest request)
	{
		// The listing uses POST so the criteria travel as a JSON body; the path holds only the
		// store number, as in api/storage/12.
		return _client.PostAsJsonAsync<IEnumerable<Storage>>($"{storeNumber}", request);
	}

	public Task<InStoreApiResponse<StorageDetails>> GetStorageDetails(int storeNumber, int storageId)
	{
		return _client.GetAsJsonAsync<StorageDetails>($"{storeNumber}/{storageId}/details");
	}
}
