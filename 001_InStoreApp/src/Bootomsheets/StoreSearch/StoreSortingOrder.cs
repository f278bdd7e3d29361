/*
 * Sort choices for store search: none, or by name either direction.
 */
namespace InStoreApp.Bootomsheets.StoreSearch {

    public enum StoreSortingOrder
    {
        None,
        NameAscending,
        NameDescending
    }
}
