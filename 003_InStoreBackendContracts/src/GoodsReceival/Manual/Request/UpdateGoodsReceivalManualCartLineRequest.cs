/*
 * Sets the quantity of an existing manual receival line, found by Guid.
 */
using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Manual.Request;

public record UpdateGoodsReceivalManualCartLineRequest(Guid CartLineId, ItemQuantity Quantity);
