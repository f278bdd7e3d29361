namespace InStoreBackend.Contracts.CountList.Requests;

public class SubmitCountListRequest
{
    /// <summary>
    /// Optional; null when the count list is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
