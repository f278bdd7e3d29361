namespace InStoreBackend.Contracts.GoodsReceival.Manual.Request;

public record SubmitGoodsReceivalManualRequest
{
    /// <summary>
    /// Optional; null when the receival is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
