/*
 * Package goods-receival cart line that adds a pick quantity and two state flags to ItemCartLine.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.GoodsReceival.Packages;

public class GoodsReceivalPackageCartLine : ItemCartLine
{
    /// <summary>
    /// Passes no prices to the base, unlike the manual line.
    /// </summary>
    public GoodsReceivalPackageCartLine(Guid id, Item item, ItemQuantity quantity = null) : base(id, item, quantity)
    {
    }

    /// <summary>
    /// Starts at 0; the two flags below start false.
    /// </summary>
    public decimal QuantityToPick { get; set; }
    public bool IsExternal { get; set; }
    public bool IsProcessed { get; set; }
}
