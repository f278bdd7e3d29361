/*
 * Contract for fetching a store's whole configuration, a single store or general option by key,
 * and reading or replacing the user's own configuration.
 */
using System.Threading.Tasks;
using InStoreBackend.Contracts.Configuration;

namespace InStoreBackend.Client.ConfigurationApi
{
    public interface IConfigurationApiClient
    {
        Task<AppConfig> GetConfiguration(int storeNo);
        Task<ConfigOption> GetConfigurationKey(int storeNo, string key);
        Task<ConfigOption> GetConfigOption(string key);
        Task<UserConfiguration> GetUserConfiguration();
        Task<UserConfiguration> SetUserConfiguration(UserConfiguration userConfiguration);
    }
}
