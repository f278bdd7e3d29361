/*
 * Tracks user inactivity across init, stop, activity, and moves to the background or foreground.
 */
namespace InStoreApp.Services.Inactivity;

public interface IInactivityService
{
    void Init();

    void Stop();

    Task OnGoToBackground();

    Task OnGoToForeground();

    void OnActivity();
}
