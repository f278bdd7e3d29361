/*
 * Wraps HttpClient so each instance targets the BackendUrl setting, uses the shared maximum API
 * timeout and remembers which environment was current when it was built.
 */
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Infrastructure.Settings;

namespace InStoreApp.Infrastructure.Authentication;

public class AppHttpClient : HttpClient
{
    /// <summary>
    /// Passing false means disposing this client leaves the handler alive, so whoever owns the
    /// handler must dispose it separately.
    /// </summary>
    public AppHttpClient(AppHttpHandler handler, IAppSettingsExtended appSettings) : base(handler, false)
    {
        BaseAddress = new Uri(appSettings["BackendUrl"]);
        Environment = appSettings.GetCurrentEnvironment();
        Timeout = TimeSpan.FromSeconds(InstoreConstants.MaxApiClientTimeoutSeconds);
    }

    public string? Environment { get; }
}
