/*
 * Reads the minimum app version string from "api/appversion/minimum".
 */
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;

namespace InStoreBackend.Client.MinimumAppVersionApi;

public class MinimumAppVersionClient : IMinimumAppVersionClient
{
    private readonly RestClient _client;

    public MinimumAppVersionClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/appversion/");
    }

    public async Task<string?> MinimumAppVersion()
    {
        // The response wrapper becomes a nullable string through the explicit cast, a user-defined
        // conversion on InStoreApiResponse.
        return (string?) await _client.GetAsJsonAsync<string>("minimum");
    }
}
