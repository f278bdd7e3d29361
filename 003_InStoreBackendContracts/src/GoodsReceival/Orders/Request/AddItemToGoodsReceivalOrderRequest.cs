/*
 * Adds an item, by its Id, with a quantity to an order receival.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

public record AddItemToGoodsReceivalOrderRequest(long ItemId, ItemQuantity Quantity);
