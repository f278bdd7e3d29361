/*
 * Item search sort options: none, or by name ascending or descending.
 */
namespace InStoreApp.Pages.ItemSearch;

public enum ItemsSortingOrder
{
    None,
    NameAscending,
    NameDescending,
}
