/*
 * Storage categories; Unknown is 0 and so is the default.
 */
namespace InStoreBackend.Contracts.Storages
{
    public enum StorageCategory
    {
        Unknown,
        SeasonalStorage,
        Repairs,
        InternalRepairs,
        Returns,
        DisplayItems
    }
}
