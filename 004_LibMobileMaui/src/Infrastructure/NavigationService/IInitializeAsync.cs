namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Async counterpart of IInitialize; the view is shown without waiting for it.
/// </summary>
public interface IInitializeAsync
{
    Task Initialize();
}
