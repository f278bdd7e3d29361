/*
 * Removes an order receival line, named by its cart line Guid.
 */
using System;

namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

public record RemoveItemFromGoodsReceivalOrderRequest(Guid CartLineId);
