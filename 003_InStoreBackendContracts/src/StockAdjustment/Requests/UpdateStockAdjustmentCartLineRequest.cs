/*
 * Gives one cart line, by Id, a new quantity and reason code number.
 */
using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.StockAdjustment.Requests;

public record UpdateStockAdjustmentCartLineRequest(Guid CartLineId, ItemQuantity Quantity, int ReasonCode);
