using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.StockAdjustment.Requests;

/// <summary>
/// Identifies the item by its numeric Id; ReasonCode is the code number of the chosen reason.
/// </summary>
public record AddItemToStockAdjustmentRequest(long ItemId, ItemQuantity Quantity, int ReasonCode);
