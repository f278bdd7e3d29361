using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.StockTransaction.Requests;

/// <summary>
/// Identifies the item by its numeric Id; both codes are code numbers.
/// </summary>
public record AddItemToStockTransactionRequest(long ItemId, ItemQuantity Quantity, int ReasonCode, int ActionCode);
