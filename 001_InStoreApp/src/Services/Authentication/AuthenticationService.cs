/*
 * Signs the user in and out through an OpenID Connect client and decides whether a session still
 * exists from stored tokens. Login and LogOut each build their OIDC client from authentication
 * options: Login takes the options as an argument, while LogOut rebuilds them from the saved
 * authentication method. On success, tokens are handed to the authentication helpers. On logout,
 * app state, both storages, HTTP clients, popups and the memory cache are wiped. IsUserLoggedIn is
 * the shared check, and Login calls it first so an existing session skips the browser flow.
 */
using AsyncAwaitBestPractices;
using IdentityModel.OidcClient;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Mopups.Interfaces;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Infrastructure.State;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Services.Authentication;

public class AuthenticationService(IAuthenticationHelpers authenticationHelpers,
    IAppSecureStorage appSecureStorage,
    IAppStorage appStorage,
    IAppState appState,
    IAppHttpClientManager appHttpClientManager,
    ILogger<AuthenticationService> logger,
    IAuthenticationOptionsFactory authenticationOptionsFactory,
    IPopupService popupService,
    IMemoryCache memoryCache) : IAuthenticationService
{
    /// <summary>
    /// Returns true if a session already existed or the OIDC login succeeded; exceptions inside the
    /// try are logged and give false, but IsUserLoggedIn runs outside it, so its exceptions reach
    /// the caller.
    /// </summary>
    public async Task<bool> Login(IAuthenticationOptions options)
    {
        var isLoggedIn = await IsUserLoggedIn();

        try
        {
            if (isLoggedIn is false)
            {
                var client = await options.CreateOidcClient();
                var loginResult = await client.LoginAsync(options.CreateLoginRequest());

                if (loginResult is not null && loginResult.IsError is false)
                {
                    // An access-token lifetime from app settings, when present, overrides the
                    // expiration reported by the identity provider.
                    await authenticationHelpers.SetAuthentication(loginResult.AccessToken,
                        loginResult.RefreshToken,
                        authenticationHelpers.GetAccessTokenExpirationFromAppSettings() ??
                        loginResult.AccessTokenExpiration,
                        loginResult.IdentityToken,
                        options.AuthenticationMethod);
                    isLoggedIn = true;
                }
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error occurred during login");
        }
        return isLoggedIn;
    }

    public async Task<bool> LogOut()
    {
        var success = false;
        // Called outside the try, so exceptions from it are not caught here; a null result skips
        // the provider logout and leaves success false.
        var authenticationOptions = await authenticationOptionsFactory.CreateFromSavedAuthenticationMethod();

        try
        {
            if (authenticationOptions is not null)
            {
                var idToken = await appSecureStorage.Get(AppSecureStorageKeys.IdentityToken);

                // Without a stored identity token no logout request is sent, nothing is cleared
                // and false is returned.
                if (string.IsNullOrWhiteSpace(idToken) is false)
                {
                    var client = await authenticationOptions.CreateOidcClient();
                    var logoutResult = await client.LogoutAsync(new LogoutRequest
                    {
                        BrowserDisplayMode = IdentityModel.OidcClient.Browser.DisplayMode.Hidden,
                        IdTokenHint = idToken
                    });
                    success = logoutResult.IsError is false;
                }
            }
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error occurred during logout");
        }
        finally
        {
            // Local data is wiped only after the provider confirms logout; a failed or thrown
            // logout leaves every store and cache untouched. The cache is cleared only when it is
            // the concrete MemoryCache type.
            if (success is true)
            {
                appState.Reset();
                appSecureStorage.Clear();
                appStorage.Clear();
                appHttpClientManager.Reset();
                popupService.PopAllAsync(true).SafeFireAndForget();
                (memoryCache as MemoryCache)?.Clear();
            }
        }
        return success;
    }

    public async Task<bool> IsUserLoggedIn()
    {
        // Only the refresh token decides the result; the stored access and identity tokens from
        // the tuple are ignored.
        var (_, refreshToken, _) = await authenticationHelpers.TryGetFromStorageAndRefreshTokens(authenticationOptionsFactory).ConfigureAwait(false);

        if (refreshToken is null)
        {
            // A missing refresh token also drops any leftover authentication data, so later calls
            // start from a clean state.
            authenticationHelpers.RemoveAuthentication();
            return false;
        }

        return true;
    }
}
