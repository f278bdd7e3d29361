/*
 * Adds an item, by its Id, with a quantity to a package receival.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

public record AddItemToGoodsReceivalPackageRequest(long ItemId, ItemQuantity Quantity);
