/*
 * Pairs a storage, converted to the app's StorageModel, with the backend list of items it holds.
 * Both properties are required, so instances are built with object initializers such as the one in
 * FromStorageDetails.
 */
using System.Collections.Generic;
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Models.Shipment.Storages;

public class StorageDetailsModel
{
    public required StorageModel Storage { get; set; }

    public required IEnumerable<ItemInStorage> ItemsInStorage { get; set; }

    public static StorageDetailsModel FromStorageDetails(StorageDetails storage)
    {
        return new StorageDetailsModel
        {
            ItemsInStorage = storage.ItemsInStorage,
            Storage = StorageModel.FromStorage(storage.Storage),
        };
    }
}
