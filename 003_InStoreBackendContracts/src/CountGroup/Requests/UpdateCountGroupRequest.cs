namespace InStoreBackend.Contracts.CountGroup.Requests;

/// <summary>
/// True pauses the count group cart, false resumes it.
/// </summary>
public class UpdateCountGroupRequest
{
    public UpdateCountGroupRequest(bool isPaused) => IsPaused = isPaused;
    public bool IsPaused { get; set; }
}
