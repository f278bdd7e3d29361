/*
 * Hands out one cached AppHttpClient and rebuilds it when the current environment setting changes.
 * Rebuilding goes through Reset, which disposes the client and then has the handler factory
 * dispose its single handler, because the client does not own its handler.
 */
using InStoreApp.Infrastructure.Settings;

namespace InStoreApp.Infrastructure.Authentication;

public class AppHttpClientManager : IAppHttpClientManager
{
    private readonly IAppHttpHandlerFactory _appHttpHandlerFactory;
    private readonly IAppSettingsExtended _appSettings;

    /// <summary>
    /// Static, so every manager instance shares the same cached client.
    /// </summary>
    private static AppHttpClient? _cachedAppHttpClient;

    public AppHttpClientManager(IAppHttpHandlerFactory appHttpHandlerFactory, IAppSettingsExtended appSettings)
    {
        _appHttpHandlerFactory = appHttpHandlerFactory;
        _appSettings = appSettings;
    }

    public AppHttpClient GetAppHttpClient()
    {
        var currentEnv = _appSettings.GetCurrentEnvironment();

        // Environment names compare ignoring case, so a client built for "Test" is reused when the
        // current environment reads "test".
        if (_cachedAppHttpClient == null || !string.Equals(_cachedAppHttpClient.Environment, currentEnv, StringComparison.OrdinalIgnoreCase))
        {
            if (_cachedAppHttpClient != null)
            {
                Reset();
            }
            // The factory permits only one live handler, so Reset runs first when switching
            // environments.
            _cachedAppHttpClient = new AppHttpClient(_appHttpHandlerFactory.GetAppHttpHandler(), _appSettings);
        }

        return _cachedAppHttpClient;
    }

    public void Reset()
    {
        _cachedAppHttpClient?.Dispose();
        _cachedAppHttpClient = null;
        _appHttpHandlerFactory.Reset();
    }
}
