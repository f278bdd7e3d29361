namespace InStoreBackend.Contracts.ShelfLocations;

/// <summary>
/// A shelf an item is placed on; IsMain marks the item's main shelf in the store.
/// </summary>
public class ShelfLocation
{
    public int ShelfId { get; set; }
    public string? ShelfType { get; set; }
    public string? ShelfNumber { get; set; }
    public string? ShelfArea { get; set; }
    public bool IsMain { get; set; }
}
