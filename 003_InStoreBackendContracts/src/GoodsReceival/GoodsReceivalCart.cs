/*
 * Goods receival cart whose constructor always passes the GoodsReceival transaction type, with the
 * id, store number and owner, to the base cart.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival;

public class GoodsReceivalCart : BaseCart
{
    public GoodsReceivalCart(Guid id, int storeNumber, string owner) : base(TransactionType.GoodsReceival, id, storeNumber, owner){}
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public IList<GoodsReceivalCartLine> Lines { get; set; } = new List<GoodsReceivalCartLine>();
}
