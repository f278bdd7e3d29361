/*
 * Adds an item, by its Id, with a quantity to a manual receival.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Manual.Request;

public record AddItemToGoodsReceivalManualRequest(long ItemId, ItemQuantity Quantity);
