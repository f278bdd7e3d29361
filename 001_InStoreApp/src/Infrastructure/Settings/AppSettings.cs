using LibMobileMaui.Infrastructure.AppSettings;
using LibMobileMaui.Infrastructure.AppStorage;

namespace InStoreApp.Infrastructure.Settings;

/// <summary>
/// The app's settings for the backend environment in use, which is the one saved under
/// StorageKeys.Environment (LocalDev when none is saved). Each environment's addresses are read from
/// environment variables when asked for: INSTORE_BACKEND_URL for LocalDev's backend and
/// INSTORE_AUTHORITY for its sign-in authority (the backend's own address when unset); another
/// environment reads the same names with its own suffix, e.g. INSTORE_BACKEND_URL_DEV. An
/// environment whose backend address is unset is not offered.
/// </summary>
public class AppSettings : IAppSettingsExtended
{
    private const string BackendUrlKey = "BackendUrl";
    private const string AuthorityKey = "OidcClientOptions:Authority";

    private readonly IAppStorage _appStorage;

    public AppSettings(IAppStorage appStorage)
    {
        _appStorage = appStorage;
    }

    /// <summary>
    /// Null when the setting is not set for the current environment.
    /// </summary>
    public string this[string key] => GetSettings(GetCurrentAzEnvironment()).GetValueOrDefault(key)!;

    /// <summary>
    /// The environments that have a backend address.
    /// </summary>
    public List<AzEnvironment> AvailableEnvironments =>
        Enum.GetValues<AzEnvironment>()
            .Where(x => !string.IsNullOrWhiteSpace(GetSettings(x).GetValueOrDefault(BackendUrlKey)))
            .ToList();

    public string GetCurrentEnvironment() => GetCurrentAzEnvironment().ToString();

    public AzEnvironment GetCurrentAzEnvironment() =>
        Enum.TryParse(_appStorage.Get(StorageKeys.Environment), out AzEnvironment environment)
            ? environment
            : AzEnvironment.LocalDev;

    private static Dictionary<string, string?> GetSettings(AzEnvironment environment)
    {
        var settings = new Dictionary<string, string?>
        {
            [AppSettingsKeys.AppInsightsConnectionString] = Environment.GetEnvironmentVariable("APPLICATIONINSIGHTS_CONNECTION_STRING"),
        };

        var suffix = environment == AzEnvironment.LocalDev ? "" : "_" + environment.ToString().ToUpperInvariant();
        var backendUrl = Environment.GetEnvironmentVariable("INSTORE_BACKEND_URL" + suffix);
        settings[BackendUrlKey] = backendUrl;
        settings[AuthorityKey] = Environment.GetEnvironmentVariable("INSTORE_AUTHORITY" + suffix) ?? backendUrl?.TrimEnd('/');
        settings["OidcClientOptions:ClientId"] = "instore";
        settings["OidcClientOptions:Scope"] = "openid profile offline_access";
        // The scheme the platform hands back to the app (see OidcCallbackActivity).
        settings["OidcClientOptions:RedirectUri"] = "instore://callback";
        settings["OidcClientOptions:PostLogoutRedirectUri"] = "instore://callback";

        return settings;
    }
}
