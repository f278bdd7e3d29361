using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.CountList;

public class CountListCartLine : ItemCartLine
{
    public CountListCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }

    /// <summary>
    /// Starts empty, so a line without shelf split has no entries rather than null.
    /// </summary>
    public List<QuantityPerShelf> QuantityPerShelves { get; set; } = new();

    /// <summary>
    /// Null when the stock was unknown when the line was counted.
    /// </summary>
    public decimal? AvailableStock { get; set; }
}
