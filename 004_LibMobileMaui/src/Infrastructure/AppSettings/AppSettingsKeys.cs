/*
 * Exposes setting key names, each equal to its own property name.
 */
namespace LibMobileMaui.Infrastructure.AppSettings;

public static class AppSettingsKeys
{
    public static string AppInsightsConnectionString => nameof(AppInsightsConnectionString);
}
