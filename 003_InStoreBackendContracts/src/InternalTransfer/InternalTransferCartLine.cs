/*
 * Describes one item line of an internal transfer cart, adding an optional reason code to the base
 * item line.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.InternalTransfer;

public class InternalTransferCartLine : ItemCartLine
{
    /// <summary>
    /// Quantity and both prices are optional; when omitted they reach the base as null.
    /// </summary>
    public InternalTransferCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }

    public ReasonCode? ReasonCode { get; set; }
}
