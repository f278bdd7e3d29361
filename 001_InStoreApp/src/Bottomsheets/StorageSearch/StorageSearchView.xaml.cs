/*
 * Storage categories a storage search can filter on, with All as the first value.
 */
namespace InStoreApp.Bottomsheets.StorageSearch;

public enum StorageCategoryFilter
{
    All,
    Repairs,
    InternalRepairs,
    Returns,
}
