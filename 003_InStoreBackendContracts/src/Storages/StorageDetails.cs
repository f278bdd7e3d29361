using System.Collections.Generic;

namespace InStoreBackend.Contracts.Storages;

public class StorageDetails
{
    /// <summary>
    /// ItemsInStorage starts empty rather than null.
    /// </summary>
    public StorageDetails(Storage storage)
    {
        Storage = storage;
    }

    public Storage Storage { get; set; }

    public IEnumerable<ItemInStorage> ItemsInStorage { get; set; } = new List<ItemInStorage>();
}
