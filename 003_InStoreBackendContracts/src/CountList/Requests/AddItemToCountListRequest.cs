using System.Collections.Generic;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreBackend.Contracts.CountList.Requests;

public class AddItemToCountListRequest
{
    /// <summary>
    /// Identifies the item by its numeric Id. Shelf split and available stock are optional and set
    /// by initializer.
    /// </summary>
    public AddItemToCountListRequest(long itemId, ItemQuantity quantity)
    {
        ItemId = itemId;
        Quantity = quantity;
    }

    public long ItemId { get; set; }
    public ItemQuantity Quantity { get; set; }
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();
    public decimal? AvailableStock { get; set; }
}
