/*
 * Removes a manual receival line, named by its cart line Guid.
 */
using System;

namespace InStoreBackend.Contracts.GoodsReceival.Manual.Request;

public record RemoveItemFromGoodsReceivalManualRequest(Guid CartLineId);
