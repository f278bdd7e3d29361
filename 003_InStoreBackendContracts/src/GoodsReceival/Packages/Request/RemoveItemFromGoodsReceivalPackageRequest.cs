/*
 * Removes a package receival line, named by its cart line Guid.
 */
using System;

namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

public record RemoveItemFromGoodsReceivalPackageRequest(Guid CartLineId);
