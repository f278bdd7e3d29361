/*
 * Request body naming the item, by numeric Id, to add to an item list.
 */
namespace InStoreBackend.Contracts.ItemList.Requests;
public record AddItemToItemListRequest(long ItemId)
{
}
