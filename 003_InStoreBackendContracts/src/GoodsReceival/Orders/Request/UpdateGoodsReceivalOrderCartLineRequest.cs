/*
 * Sets the quantity of an existing order receival line, found by Guid.
 */
using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

public record UpdateGoodsReceivalOrderCartLineRequest(Guid CartLineId, ItemQuantity Quantity);
