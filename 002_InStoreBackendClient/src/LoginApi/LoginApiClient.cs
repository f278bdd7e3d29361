/*
 * Asks the login endpoints under "api/login/" for an authority URL, either for a given tenant or
 * for the default.
 */
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;

namespace InStoreBackend.Client.LoginApi;

public class LoginApiClient : ILoginApiClient
{
    private readonly RestClient _client;

    public LoginApiClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/login/");
    }


    public async Task<string?> GetTenantLoginUrl(string tenantId)
    {
        // The cast turns the InStoreApiResponse<string> into a nullable string through a
        // user-defined conversion on that type; the tenant id is placed in the path unescaped.
        return (string?) await _client.GetAsJsonAsync<string>($"authorityUrl/{tenantId}");
    }

    public async Task<string?> GetLoginUrl()
    {
        return (string?) await _client.GetAsJsonAsync<string>($"authorityUrl");
    }
}
