/*
 * Asks to remove the link between one item, by Id, and one shelf.
 */
namespace InStoreBackend.Contracts.ShelfLocations;

public class RemoveItemShelfLinkRequest
{
    public RemoveItemShelfLinkRequest(long itemId, int shelfId)
    {
        ItemId = itemId;
        ShelfId = shelfId;
    }

    public long ItemId { get; set; }
    public int ShelfId { get; set; }
}
