/*
 * Declares asynchronous storage lookups within one store number: a list of storages shaped by a
 * GetStoragesRequest, or details for one storage by integer id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Storages.Request;

namespace InStoreBackend.Client.StorageApi;

public interface IStorageApiClient
{
    Task<InStoreApiResponse<IEnumerable<Storage>>> GetStorages(int storeNumber, GetStoragesRequest request);
    Task<InStoreApiResponse<StorageDetails>> GetStorageDetails(int storeNumber, int storageId);
}
