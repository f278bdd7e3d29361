/*
 * Loads the signed-in user's profile after authentication and prepares the app around it. The
 * backend access call supplies stores, permissions and a language. Tenant, user name and display
 * names are read from the stored access token's JWT claims. The merged result is placed in app
 * state as the current user. After that, the user configuration is fetched, the UI language is
 * applied or saved, and any paused cart is loaded.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Store;
using InStoreApp.Models.User;
using InStoreApp.Services.Configuration;
using InStoreBackend.Client;
using InStoreBackend.Client.AuthorizationApi;
using InStoreBackend.Contracts.Common;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using System.IdentityModel.Tokens.Jwt;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;

namespace InStoreApp.Services.Authorization;

public class AuthorizationService(IAuthorizationApiClient authorizationApiClient,
                                  ILogger<AuthorizationService> logger,
                                  IAuthenticationHelpers authenticationHelpers,
                                  IAppSecureStorage secureStorage,
                                  IAppState appState,
                                  IErrorPopupManager errorPopupManager,
                                  IUserConfigurationService userConfigurationService,
                                  ICartService cartService) : InStoreApiService(errorPopupManager, logger), IAuthorizationService
{

    #region GetUserProfile
    /// <summary>
    /// Returns false on cancellation or HTTP failure without logging; any other exception,
    /// including one thrown by SingleOrDefault when a claim appears twice, is logged and also gives
    /// false.
    /// </summary>
    public async Task<bool> GetUserProfile()
    {
        bool retry;
        do
        {
            retry = false;
            try
            {
                return await FetchUserInfo(CancellationToken.None);
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (HttpOperationException)
            {
                return false;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Unable to get user profile");
            }
        } while (retry);
        return false;
    }

    private async Task<bool> FetchUserInfo(CancellationToken cancellationToken)
    {

        var result = await HandleApiCall(() => authorizationApiClient.GetUserAccess(cancellationToken));
        // A null result from the access call counts as not authenticated, so stored authentication
        // is removed before returning false.
        if (result is null)
        {
            authenticationHelpers.RemoveAuthentication();
            return false;
        }
        if (!string.IsNullOrEmpty(result.Language))
        {
            // The default UI culture for new threads is set at once, while the current thread
            // cultures are queued onto the main thread because the calling thread may not be the
            // UI thread.
            var ci = System.Globalization.CultureInfo.CreateSpecificCulture(result.Language);
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = ci;
            MainThread.BeginInvokeOnMainThread(
                () =>
                {
                    System.Globalization.CultureInfo.CurrentCulture = ci;
                    System.Globalization.CultureInfo.CurrentUICulture = ci;
                }
            );
        }

        var accessToken = await secureStorage.Get(AppSecureStorageKeys.AccessToken);
        // The stored value may carry a "Bearer" prefix, which is stripped before the string is
        // parsed as a JWT; the token is only read here, not validated.
        var token = accessToken?.Replace("Bearer", "", StringComparison.Ordinal).Trim();
        var jwt = new JwtSecurityToken(token);

        // The tenant comes from "tenantid", falls back to "lrstid", and becomes an empty string
        // when neither claim exists; claim names match case-insensitively.
        var userTenant = jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "tenantid", StringComparison.InvariantCultureIgnoreCase))?.Value;
        userTenant ??= jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "lrstid", StringComparison.InvariantCultureIgnoreCase))?.Value ??
            string.Empty;
        var userName = jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "sub", StringComparison.InvariantCultureIgnoreCase))?.Value ??
            string.Empty;
        var givenName = jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "given_name", StringComparison.InvariantCultureIgnoreCase))?.Value ??
            string.Empty;
        var familyName = jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "family_name", StringComparison.InvariantCultureIgnoreCase))?.Value ??
            string.Empty;
        var name = jwt.Claims
            .SingleOrDefault(c => string.Equals(c.Type, "name", StringComparison.InvariantCultureIgnoreCase))?.Value ??
            string.Empty;

        // When given or family name claims are missing, they are taken from the words of the
        // display name. For example, the name "Aaa Bbb" with neither claim gives "Aaa" and "Bbb".
        // An empty name yields one empty part, so givenName stays empty.
        var nameParts = name.Split(" ");
        if (string.IsNullOrWhiteSpace(givenName))
        {
            givenName = nameParts[0];
        }
        if (string.IsNullOrWhiteSpace(familyName) && nameParts.Length >= 2)
        {
            familyName = nameParts[1];
        }

        // Initials take at most one character from each name, so "Aaa Bbb" gives "AB" and a lone
        // "Aaa" gives "A". Only active stores are kept, and missing store or permission lists
        // become empty collections.
        appState.User.Set(new UserModel
        {
            TenantId = userTenant,
            UserName = userName,
            DisplayName = name,
            Initials = givenName.Substring(0, Math.Min(1, givenName.Length)) + familyName.Substring(0, Math.Min(1, familyName.Length)),
            AccessibleStores = result.AccessibleStores?.Where(x => x.IsActive).Select(StoreModel.FromBackendStoreInfo) ?? [],
            Permissions = result.UserPermissions ?? [],
        });

        await userConfigurationService.FetchConfiguration();

        // A language stored in the user configuration takes priority. Otherwise the language from
        // the access response is converted from its short code and saved.
        if (!string.IsNullOrEmpty(userConfigurationService.UserConfiguration.Language))
        {
            LanguageService.Instance.SetLanguage(userConfigurationService.UserConfiguration.Language);
        }
        else
        {
            await LanguageService.Instance.SaveLanguage(Helpers.FromShortCode(result.Language!));
        }

        // The paused cart is loaded last, after user state and configuration are in place.
        await cartService.GetPausedCart();
        return true;

    }
    #endregion
}
