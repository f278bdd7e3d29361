namespace LibMobileMaui.Infrastructure.AppService;

public interface IAppService
{
    /// <summary>
    /// True while the app is in the background.
    /// </summary>
    bool IsInBackground { get; set; }
}
