// Stand-in backend: routes of LoginApiClient (api/login/, no token needed): the address of the
// sign-in service (the stand-in in SignIn.cs, at this server's own address).
using InStoreBackend.Contracts.Api;

namespace InStoreBackend.Routes;

public static class LoginRoutes
{
    public static void Map(WebApplication app, BackendStore store)
    {
        var group = app.MapGroup("api/login");

        group.MapGet("authorityUrl", (HttpRequest request) => Results.Ok(SignInService.Authority(request)));
        group.MapGet("authorityUrl/{tenantId}", (HttpRequest request, string tenantId) =>
            string.Equals(tenantId, store.Data.TenantId, StringComparison.OrdinalIgnoreCase)
                ? Results.Ok(SignInService.Authority(request))
                : throw ApiException.NotFound(InStoreApiErrorCode.ExternalResourceNotFound, $"Tenant {tenantId} is not served here"));
    }
}
