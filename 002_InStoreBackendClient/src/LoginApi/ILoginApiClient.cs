/*
 * Two asynchronous lookups each return a login URL as a plain string; one of them is scoped to a
 * tenant id.
 */
namespace InStoreBackend.Client.LoginApi;

public interface ILoginApiClient
{
    Task<string> GetTenantLoginUrl(string tenantId);
    Task<string> GetLoginUrl();
}
