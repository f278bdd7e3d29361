/*
 * Declares a storage list filtered by categories and a details lookup by storage id, both
 * nullable.
 */
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Services.StorageTransaction.Storage;

public interface IStorageService
{
    Task<List<InStoreBackend.Contracts.Storages.Storage>?> GetStorages(IEnumerable<StorageCategory> categories);
    Task<StorageDetails?> GetStorageDetails(int storageId);
}
