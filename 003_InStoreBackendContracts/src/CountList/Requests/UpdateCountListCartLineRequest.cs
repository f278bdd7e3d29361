using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreBackend.Contracts.CountList.Requests;

public class UpdateCountListCartLineRequest
{
    /// <summary>
    /// Addresses an existing line by its Guid. The shelf split is optional and set by initializer.
    /// </summary>
    public UpdateCountListCartLineRequest(Guid cartLineId, ItemQuantity quantity)
    {
        CartLineId = cartLineId;
        Quantity = quantity;
    }

    public Guid CartLineId { get; set; }
    public ItemQuantity Quantity { get; set; }
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();
}
