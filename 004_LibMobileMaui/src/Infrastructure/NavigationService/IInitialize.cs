namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Runs once when the view model's view is resolved, after the binding context is set.
/// </summary>
public interface IInitialize
{
    void Initialize();
}
