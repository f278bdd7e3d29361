namespace InStoreBackend.Contracts.StockTransaction.Requests;

public record SubmitStockTransactionRequest
{
    /// <summary>
    /// Optional; null when the transaction is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
