/*
 * Stands in for the configuration API with an in-memory key/value set. The store configuration
 * comes back after a half-second delay. The single-key lookups throw NotSupportedException.
 * Getting or setting user configuration returns a new empty object, so nothing that is set is
 * kept.
 */
using InStoreBackend.Client.ConfigurationApi;
using InStoreBackend.Contracts.Configuration;

namespace InStoreApp.Fakes.ApiClients;


/// <summary>
/// The <see cref="FakeConfigurationApiClient"/> class provides methods to interact with the configuration of the fake In-store application.
/// </summary>
internal class FakeConfigurationApiClient : IConfigurationApiClient
{
    /// <summary>
    /// Keys are compared case-insensitively, so any casing of a key finds the same entry.
    /// </summary>
    private static readonly Dictionary<string, string> FakeConfig = new(StringComparer.OrdinalIgnoreCase)
    {
        { "WebshopUrl", "test123" }
    };

    public async Task<AppConfig> GetConfiguration(int storeNo)
    {
        return await Task.Run(async () =>
        {
            // The storeNo argument is ignored, so every store gets the same options.
            await Task.Delay(500);
            return
                new AppConfig(FakeConfig.Select(option => new ConfigOption(option.Key, option.Value)));
        });
    }

    public Task<ConfigOption> GetConfigurationKey(int storeNo, string key)
    {
        throw new NotSupportedException();
    }

    public Task<ConfigOption> GetConfigOption(string key)
    {
        throw new NotSupportedException();
    }

    public Task<UserConfiguration> GetUserConfiguration()
    {
        return Task.FromResult(new UserConfiguration());
    }

    public Task<UserConfiguration> SetUserConfiguration(UserConfiguration userConfiguration)
    {
        return Task.FromResult(new UserConfiguration());
    }
}
