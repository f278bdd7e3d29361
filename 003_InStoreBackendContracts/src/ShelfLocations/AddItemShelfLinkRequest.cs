/*
 * Asks to link one item, by its Id, to one shelf by ShelfId.
 */
namespace InStoreBackend.Contracts.ShelfLocations;

public class AddItemShelfLinkRequest
{
    public AddItemShelfLinkRequest(long itemId, int shelfId)
    {
        ItemId = itemId;
        ShelfId = shelfId;
    }

    public long ItemId { get; set; }
    public int ShelfId { get; set; }
}
