namespace LibMobileMaui.Infrastructure.AppSettings;

/// <summary>
/// Read-only app settings by key, e.g. settings[AppSettingsKeys.AppInsightsConnectionString].
/// </summary>
public interface IAppSettings
{
    string this[string key] { get; }
}
