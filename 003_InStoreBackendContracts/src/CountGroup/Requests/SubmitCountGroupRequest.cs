namespace InStoreBackend.Contracts.CountGroup.Requests;

public class SubmitCountGroupRequest
{
    /// <summary>
    /// Optional; null when the count group is submitted without a comment.
    /// </summary>
    public string? Comment { get; set; }
}
