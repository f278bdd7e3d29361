namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// A view model told when its page appears and disappears, through PageLifecycleBehavior.
/// </summary>
public interface IPageLifecycleAware
{
    void OnAppearing();

    void OnDisappearing();
}
