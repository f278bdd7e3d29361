using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

/// <summary>
/// Addresses an existing line by Guid, while adding uses the item Id. The type name keeps the
/// spelling ("Reeival") that the client and app use.
/// </summary>
public record UpdateGoodsReeivalPackageCartLineRequest(Guid CartLineId, ItemQuantity Quantity);
