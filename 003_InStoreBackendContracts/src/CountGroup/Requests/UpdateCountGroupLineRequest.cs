using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.CountGroup.Requests;

public class UpdateCountGroupLineRequest
{
    /// <summary>
    /// Addresses an existing line by its Guid. The shelf split is optional and set by initializer.
    /// </summary>
    public UpdateCountGroupLineRequest(Guid cartLineId, ItemQuantity quantity, bool counted)
    {
        CartLineId = cartLineId;
        Quantity = quantity;
        Counted = counted;
    }

    public Guid CartLineId { get; set; }
    public ItemQuantity Quantity { get; set; }
    public bool Counted { get; set; }
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();
}
