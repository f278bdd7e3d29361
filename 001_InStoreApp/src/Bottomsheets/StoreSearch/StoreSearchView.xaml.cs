/*
 * Sorting choices for a store search: none, or by name in either direction.
 */
namespace InStoreApp.Bottomsheets.StoreSearch;

public enum StoreSortingOrder
{
    None,
    NameAscending,
    NameDescending,
}
