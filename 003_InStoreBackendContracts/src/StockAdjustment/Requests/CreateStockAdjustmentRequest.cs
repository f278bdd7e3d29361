namespace InStoreBackend.Contracts.StockAdjustment.Requests;

/// <summary>
/// A stock adjustment is created for one store, named by its number.
/// </summary>
public record CreateStockAdjustmentRequest(int StoreNumber);
