namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// A view model told when the app goes to the background and comes back while its page is shown.
/// </summary>
public interface IAppLifecycleAware
{
    void OnSleep();

    void OnResume();
}
