namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

public record SubmitGoodsReceivalPackageRequest
{
    /// <summary>
    /// Optional; null when the receival is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
