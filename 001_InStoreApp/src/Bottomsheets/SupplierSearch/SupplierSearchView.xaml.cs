/*
 * Sorting choices for a supplier search: none, or by name ascending or descending.
 */
namespace InStoreApp.Bottomsheets.SupplierSearch;

public enum SupplierSortingOrder
{
    None,
    NameAscending,
    NameDescending,
}
