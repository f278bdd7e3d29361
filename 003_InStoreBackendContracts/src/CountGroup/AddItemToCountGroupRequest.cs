using System.Collections.Generic;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.CountGroup;

public class AddItemToCountGroupRequest
{
    /// <summary>
    /// Identifies the item by its numeric Id. Shelf split and available stock are optional and set
    /// by initializer.
    /// </summary>
    public AddItemToCountGroupRequest(long itemId, ItemQuantity quantity, bool counted)
    {
        ItemId = itemId;
        Quantity = quantity;
        Counted = counted;
    }

    public long ItemId { get; set; }
    public ItemQuantity Quantity { get; set; }
    public bool Counted { get; set; }
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();
    public decimal? AvailableStock { get; set; }
}
