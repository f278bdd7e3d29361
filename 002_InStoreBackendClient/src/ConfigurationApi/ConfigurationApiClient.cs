/*
 * Reads store, option and per-user configuration from the backend and writes the user
 * configuration back, through a RestClient created with the api/configuration/ prefix. Unlike the
 * cart and authorization clients, these methods return the deserialized body directly rather than
 * an InStoreApiResponse wrapper.
 */
using System.Threading.Tasks;
using InStoreBackend.Client;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Configuration;

namespace InStoreBackend.Client.ConfigurationApi
{
    public class ConfigurationApiClient : IConfigurationApiClient
    {
        private readonly RestClient _client;

        public ConfigurationApiClient(System.Net.Http.HttpClient httpClient)
        {
            _client = new RestClient(httpClient, "api/configuration/");
        }

        /// <summary>
        /// Path shapes: the store number alone gives the whole configuration, the store number then
        /// a key gives one entry, and options/key gives an option not tied to a store.
        /// </summary>
        public async Task<AppConfig> GetConfiguration(int storeNo) =>
            await _client.GetAsJsonAsync<AppConfig>($"{storeNo}");

        public async Task<ConfigOption> GetConfigurationKey(int storeNo, string key) =>
            await _client.GetAsJsonAsync<ConfigOption>($"{storeNo}/{key}");

        public async Task<ConfigOption> GetConfigOption(string key) =>
            await _client.GetAsJsonAsync<ConfigOption>($"options/{key}");

        public async Task<UserConfiguration> GetUserConfiguration() =>
            await _client.GetAsJsonAsync<UserConfiguration>("user");

        /// <summary>
        /// Sends the configuration with PUT to the user path and returns whatever body the backend
        /// sends back.
        /// </summary>
        public async Task<UserConfiguration> SetUserConfiguration(UserConfiguration userConfiguration) =>
            await _client.PutAsJsonAsync<UserConfiguration>("user", userConfiguration);

    }
}
