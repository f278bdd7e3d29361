/*
 * Keeps the user's configuration in local app storage under a single key and syncs it with the
 * configuration API. FetchConfiguration overwrites the stored copy with the backend's when one is
 * returned. SaveUserConfiguration sends a configuration, stores it locally only when the API
 * returns a non-null result, and hands that result back.
 */
using InStoreBackend.Client.ConfigurationApi;
using InStoreBackend.Contracts.Configuration;
using LibMobileMaui.Infrastructure.AppStorage;

namespace InStoreApp.Services.Configuration;

public class UserConfigurationService : IUserConfigurationService
{
    private IConfigurationApiClient configurationApi;
    private IAppStorage appStorage;

    public UserConfigurationService(IConfigurationApiClient configurationApiClient, IAppStorage appStorage)
    {
        configurationApi = configurationApiClient;
        this.appStorage = appStorage;
    }

    private const string USER_CONFIGURATION_KEY = "UserConfiguration";
    public UserConfiguration UserConfiguration
    {
        // Reads storage on every access and falls back to a new default configuration when nothing
        // is stored.
        get => appStorage.Get<UserConfiguration>(USER_CONFIGURATION_KEY, null) ?? new();
    }

    public async Task FetchConfiguration()
    {
        var config = await configurationApi.GetUserConfiguration();
        if (config is not null)
        {
            appStorage.Set(USER_CONFIGURATION_KEY, config);
        }
    }

    public async Task<UserConfiguration?> SaveUserConfiguration(UserConfiguration config)
    {
        var result = await configurationApi.SetUserConfiguration(config);
        if (result is not null)
        {
            appStorage.Set(USER_CONFIGURATION_KEY, config);
        }

        return result;
    }
}
