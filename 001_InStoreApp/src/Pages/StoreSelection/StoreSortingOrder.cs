/*
 * Lists the ways a store list can be ordered: none, or by name in either direction.
 */
namespace InStoreApp.Pages.StoreSelection;

public enum StoreSortingOrder
{
    None = 0,
    NameAscending,
    NameDescending
}
