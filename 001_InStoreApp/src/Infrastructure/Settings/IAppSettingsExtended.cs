/*
 * Extends the shared app settings with the list of Azure environments the app can target, and
 * reads the current environment as text or as an enum; Prod is the first member and so is the
 * enum's default value.
 */
namespace InStoreApp.Infrastructure.Settings;

using LibMobileMaui.Infrastructure.AppSettings;

public enum AzEnvironment
{
    Prod,
    Test,
    Dev,
    DevStaging,
    LocalDev,
}

public interface IAppSettingsExtended : IAppSettings
{
    List<AzEnvironment> AvailableEnvironments { get; }

    string GetCurrentEnvironment();

    AzEnvironment GetCurrentAzEnvironment();
}
