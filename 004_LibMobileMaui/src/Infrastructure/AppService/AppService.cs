namespace LibMobileMaui.Infrastructure.AppService;

/// <summary>
/// Holds the app's state as the platform's lifecycle events report it.
/// </summary>
public class AppService : IAppService
{
    public bool IsInBackground { get; set; }
}
