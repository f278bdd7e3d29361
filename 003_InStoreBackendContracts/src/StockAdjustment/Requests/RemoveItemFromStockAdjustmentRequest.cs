/*
 * Asks to remove one stock adjustment cart line, named by its line Id.
 */
using System;

namespace InStoreBackend.Contracts.StockAdjustment.Requests;

public record RemoveItemFromStockAdjustmentRequest(Guid CartLineId);
