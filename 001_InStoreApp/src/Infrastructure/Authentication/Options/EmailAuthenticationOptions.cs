/*
 * Builds the OpenID Connect client for email sign-in entirely from app settings and the injected
 * browser. There is no tenant lookup and no extra login request. Unlike the cashier options,
 * CreateOidcClient does no I/O.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IBrowser = IdentityModel.OidcClient.Browser.IBrowser;
using InStoreApp.Models.Authentication;
using LibMobileMaui.Infrastructure.AppSettings;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Infrastructure.Authentication.Options;

public class EmailAuthenticationOptions : IAuthenticationOptions
{
    private readonly IBrowser _browser;
    private readonly IAppSettings _appSettings;
    private readonly ILoggerFactory _loggerFactory;

    public EmailAuthenticationOptions(IBrowser browser, IAppSettings appSettings, ILoggerFactory loggerFactory)
    {
        _browser = browser;
        _appSettings = appSettings;
        _loggerFactory = loggerFactory;
    }

    public AuthenticationMethod AuthenticationMethod => AuthenticationMethod.Email;

    public Task<OidcClient> CreateOidcClient()
    {
        var options = new OidcClientOptions
        {
            Authority = _appSettings["OidcClientOptions:Authority"],
            ClientId = _appSettings["OidcClientOptions:ClientId"],
            Scope = _appSettings["OidcClientOptions:Scope"],
            RedirectUri = _appSettings["OidcClientOptions:RedirectUri"],
            PostLogoutRedirectUri = _appSettings["OidcClientOptions:PostLogoutRedirectUri"],
            Browser = _browser,

            LoadProfile = true,
            RefreshDiscoveryDocumentForLogin = true,
            FilterClaims = false,
            LoggerFactory = _loggerFactory
        };
        // The client is wrapped in a completed task to fit the asynchronous signature, which the
        // cashier options need for their tenant lookup.
        return Task.FromResult(new OidcClient(options));
    }

    public LoginRequest? CreateLoginRequest()
    {
        // No login request is built for email sign-in, unlike the cashier options, which add
        // provider and store hints.
        return null;
    }
}
