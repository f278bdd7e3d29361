/*
 * Builds the OpenID Connect client and the login request for cashier sign-in. CreateOidcClient
 * takes its authority from a per-tenant login URL, which it fetches through the login API when a
 * tenant id is stored, and otherwise from app settings. When cashier credentials are set it uses a
 * LoginWebView built from them, and otherwise the injected browser. CreateLoginRequest adds the
 * identity-provider and store-number hints only when credentials are set, so CashierCredentials
 * must be assigned before both calls.
 */
using System.Globalization;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IBrowser = IdentityModel.OidcClient.Browser.IBrowser;
using InStoreApp.Infrastructure.AppStorage;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Models.Authentication;
using InStoreApp.Pages.Login;
using InStoreBackend.Client.LoginApi;
using LibMobileMaui.Infrastructure.AppSettings;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Infrastructure.Authentication.Options;

public class CashierAuthenticationOptions : IAuthenticationOptions
{
    private readonly IBrowser _browser;
    private readonly IPopupService _popupService;
    private readonly IAppSettings _appSettings;
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILoginApiClient _loginApiClient;
    private readonly IAppStorage _appStorage;

    public CashierAuthenticationOptions(IBrowser browser, IPopupService popupService, IAppSettings appSettings, ILoggerFactory loggerFactory, ILoginApiClient loginApiClient, IAppStorage appStorage)
    {
        _browser = browser;
        _popupService = popupService;
        _appSettings = appSettings;
        _loggerFactory = loggerFactory;
        _loginApiClient = loginApiClient;
        _appStorage = appStorage;
    }

    public AuthenticationMethod AuthenticationMethod => AuthenticationMethod.Cashier;
    public CashierCredentials? CashierCredentials { get; set; }
    public string? TenantLoginUrl { get; set; }

    public LoginRequest CreateLoginRequest()
    {
        var loginRequest = new LoginRequest();

        // Without credentials, the request is returned with no extra front-channel parameters.
        if (CashierCredentials is not null)
        {
            loginRequest.FrontChannelExtraParameters.Add("acr_values", "idp:OnPremIdProvider");             // Specified OnPremIdProvider as Idp to use (this is to prevent forcing user to choose/navigate to the on-premise login page).
            // The store number is formatted with invariant culture, so the hint does not depend on
            // the device's culture settings.
            loginRequest.FrontChannelExtraParameters.Add("login_hint", CashierCredentials.StoreNumber.ToString(CultureInfo.InvariantCulture));     // Specified store no.
        }

        return loginRequest;
    }

    public async Task<OidcClient> CreateOidcClient()
    {
        // If the TenantLoginUrl is not set, it will be retrieved from the API only if the TenantId is available in storage.
        if (TenantLoginUrl is null)
        {
            // TenantLoginUrl is kept on the instance after a successful lookup. When no tenant id
            // is stored, it stays null and the lookup runs again on later calls.
            var tenantId = _appStorage.Get(AppStorageKeys.TenantId);
            TenantLoginUrl = tenantId is null ? null : await _loginApiClient.GetTenantLoginUrl(tenantId);
        }

        // Authority falls back to the configured authority whenever no tenant URL was found; the
        // other settings always come from app settings.
        var options = new OidcClientOptions
        {
            Authority = TenantLoginUrl ?? _appSettings["OidcClientOptions:Authority"],
            ClientId = _appSettings["OidcClientOptions:ClientId"],
            Scope = _appSettings["OidcClientOptions:Scope"],
            RedirectUri = _appSettings["OidcClientOptions:RedirectUri"],
            PostLogoutRedirectUri = _appSettings["OidcClientOptions:PostLogoutRedirectUri"],
            Browser = CashierCredentials is null ? _browser : new LoginWebView(CashierCredentials, _popupService),

            LoadProfile = true,
            RefreshDiscoveryDocumentForLogin = true,
            FilterClaims = false,
            LoggerFactory = _loggerFactory
        };

        return new OidcClient(options);
    }
}
