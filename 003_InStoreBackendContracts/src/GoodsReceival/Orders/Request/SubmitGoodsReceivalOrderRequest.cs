namespace InStoreBackend.Contracts.GoodsReceival.Orders.Request;

public record SubmitGoodsReceivalOrderRequest
{
    /// <summary>
    /// Optional; null when the receival is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
