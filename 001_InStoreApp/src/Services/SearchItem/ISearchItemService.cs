/*
 * Declares item searches by query string, each returning a nullable list, plus a synchronous
 * clear.
 */
using InStoreApp.Models.Item;

namespace InStoreApp.Services.SearchItem;

public interface ISearchItemService
{
    Task<List<ItemModel>?> SearchForItem(string searchQuery);
    Task<List<ItemModel>?> SearchForItemForPurchaseOrder(string searchQuery);
    void ClearSearchResults();
}
