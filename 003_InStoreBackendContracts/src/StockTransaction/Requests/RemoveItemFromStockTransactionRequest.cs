namespace InStoreBackend.Contracts.StockTransaction.Requests;

/// <summary>
/// Lines are removed by item Id here, not by cart line Id.
/// </summary>
public record RemoveItemFromStockTransactionRequest(long ItemId);
