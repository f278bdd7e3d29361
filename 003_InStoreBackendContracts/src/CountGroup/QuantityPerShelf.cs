using InStoreBackend.Contracts.ShelfLocations;

namespace InStoreBackend.Contracts.CountGroup;

/// <summary>
/// Counted quantity of one item on one shelf. Shared by count groups and count lists.
/// </summary>
public class QuantityPerShelf
{
    public ShelfLocation Shelf { get; set; }

    public decimal Quantity { get; set; }
}
