/*
 * Declares storage queries for a store: listing its storages with request criteria, and reading
 * one storage's details by id.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Storages.Request;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StorageApi;

public interface IStorageApiClient
{
	Task<InStoreApiResponse<IEnumerable<Storage>>> GetStorages(int storeNumber, GetStoragesRequest request);
	Task<InStoreApiResponse<StorageDetails>> GetStorageDetails(int storeNumber, int storageId);
}
