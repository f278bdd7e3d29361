/*
 * Declares the item-list cart operations, each reporting success as a bool, plus a static name
 * that the implementation fills whenever a list name is entered.
 */
namespace InStoreApp.Services.ItemTransaction.ItemList;

public interface IItemListService
{
    static string ItemListName { get; set; } = default!;

    Task<bool> NewItemList();
    Task<bool> AddItemToItemList(long itemId);
    Task<bool> DeleteItemFromItemList(Guid cartLineId);
    Task<bool> CompleteItemList(string? comment = null);
    Task<bool> DeleteItemList(Guid? cartId = null);
    Task<bool> ChangeName(string name);
    Task<bool> PauseCart();
}
