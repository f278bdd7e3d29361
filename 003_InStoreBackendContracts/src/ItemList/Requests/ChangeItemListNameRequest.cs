/*
 * Request body carrying the new name for an item list.
 */
namespace InStoreBackend.Contracts.ItemList.Requests;
public record ChangeItemListNameRequest(string Name)
{
}
