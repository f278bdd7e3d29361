namespace InStoreBackend.Contracts.StockAdjustment.Requests;

public record SubmitStockAdjustmentRequest
{
    /// <summary>
    /// Optional; null when the adjustment is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
