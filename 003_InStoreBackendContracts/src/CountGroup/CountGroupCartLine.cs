using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.CountGroup;

public class CountGroupCartLine : ItemCartLine
{
    public CountGroupCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }

    public bool IsCounted { get; set; }

    /// <summary>
    /// True when the line was not part of the count group and was added during counting.
    /// </summary>
    public bool IsExternal { get; set; }

    public decimal InStock { get; set; }

    /// <summary>
    /// Starts empty, so a line without shelf split has no entries rather than null.
    /// </summary>
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();
}
