/*
 * Contracts for per-method login settings: a factory picks options by AuthenticationMethod or from
 * the saved method, and each options object builds an OidcClient and its LoginRequest.
 */
using IdentityModel.OidcClient;

namespace InStoreApp.Infrastructure.Authentication.Options;

public interface IAuthenticationOptions
{
    AuthenticationMethod AuthenticationMethod { get; }

    public LoginRequest CreateLoginRequest();

    public Task<OidcClient> CreateOidcClient();
}

public interface IAuthenticationOptionsFactory
{
    IAuthenticationOptions Create(AuthenticationMethod method);

    public Task<IAuthenticationOptions> CreateFromSavedAuthenticationMethod();
}
