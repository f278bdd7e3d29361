/*
 * Stores and reads the user's tokens in secure storage and refreshes them through an OIDC client
 * when they near expiry. Reads and refreshes share one semaphore with a five-second wait, so a
 * refresh finishes writing new tokens before another caller reads them, and a caller that times
 * out gets nulls instead of blocking. A refresh exchanges the stored refresh token, then rewrites
 * storage through SetAuthentication while keeping the stored identity token and sign-in method.
 * Storage and refresh failures are logged and come back as three nulls rather than exceptions.
 */
using System.Globalization;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Infrastructure.Settings;
using IdentityModel.OidcClient;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using Microsoft.Extensions.Logging;
using AuthenticationErrorResult = (string? AccessToken, string? RefreshToken, System.DateTimeOffset? AccessTokenExpiration);

namespace InStoreApp.Infrastructure.Authentication;

public class AuthenticationHelpers : IAuthenticationHelpers
{
    private readonly IAppSecureStorage _appSecureStorage;
    private readonly IAppSettingsExtended _appSettings;
    private readonly ILogger<AuthenticationHelpers> _logger;

    /// <summary>
    /// Optional setting; when it holds a number of minutes, refreshed tokens get that lifetime
    /// instead of the one the identity server reports.
    /// </summary>
    private const string AccessTokenExpirationKey = "AccessTokenExpirationInMinutes";

    // Ensures only one thread at a time can refresh or update authentication tokens
    private readonly SemaphoreSlim _lock;

    public AuthenticationHelpers(IAppSecureStorage appSecureStorage, IAppSettingsExtended appSettings, ILogger<AuthenticationHelpers> logger)
    {
        _appSecureStorage = appSecureStorage;
        _appSettings = appSettings;
        _logger = logger;
        // One permit, and the semaphore is not reentrant, so code holding it may only call methods
        // such as GetAuthenticationNoLock and SetAuthentication that never wait on it.
        _lock = new SemaphoreSlim(1, 1);

        // Five seconds bounds how long a reader waits behind a slow refresh before giving up with
        // nulls.
        LockTimeout = TimeSpan.FromSeconds(5);
    }

    private TimeSpan LockTimeout { get; }

    public bool IsLocalDevEnvironment => _appSettings.GetCurrentAzEnvironment() == AzEnvironment.LocalDev;

    /// <summary>
    /// Clears all five keys first, so any token passed as null or blank ends up absent instead of
    /// keeping an older value. The expiry is always written in round-trip "O" format, which keeps
    /// the offset so GetAuthenticationNoLock can parse it back exactly.
    /// </summary>
    public async Task SetAuthentication(string accessToken, string refreshToken, DateTimeOffset accessTokenExpiration, string? identityToken = null, AuthenticationMethod? authenticationMethod = null)
    {
        RemoveAuthentication();

        if (StringExtensions.IsPresent(accessToken))
        {
            await _appSecureStorage.Set(AppSecureStorageKeys.AccessToken, accessToken).ConfigureAwait(false);
        }

        if (StringExtensions.IsPresent(refreshToken))
        {
            await _appSecureStorage.Set(AppSecureStorageKeys.RefreshToken, refreshToken).ConfigureAwait(false);
        }

        if (StringExtensions.IsPresent(identityToken))
        {
            await _appSecureStorage.Set(AppSecureStorageKeys.IdentityToken, identityToken).ConfigureAwait(false);
        }

        // The method is stored as its integer value; Unknown is not stored, so a later read finds
        // no method.
        if (authenticationMethod.HasValue && authenticationMethod != AuthenticationMethod.Unknown)
        {
            await _appSecureStorage.Set(AppSecureStorageKeys.AuthenticationMethod, ((int)authenticationMethod.Value).ToString(CultureInfo.InvariantCulture)).ConfigureAwait(false);
        }

        await _appSecureStorage.Set(AppSecureStorageKeys.AccessTokenExpiration, accessTokenExpiration.ToString("O")).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns the stored values without checking or refreshing them; a lock timeout yields
    /// default, which for this tuple is three nulls.
    /// </summary>
    public async Task<AuthenticationErrorResult> GetAuthentication(CancellationToken cancellationToken = default)
    {
        // Wait max for the LockTimeout and if SemaphoreSlim is not available in that time, return default
        if (!await _lock.WaitAsync(LockTimeout, cancellationToken).ConfigureAwait(false))
        {
            _logger.LogWarning("Failed to acquire lock to get authentication from secure storage");
            return default;
        }

        var authentication = await GetAuthenticationNoLock().ConfigureAwait(false);
        _lock.Release();

        return authentication;
    }

    public void RemoveAuthentication()
    {
        _appSecureStorage.Remove(AppSecureStorageKeys.AccessToken);
        _appSecureStorage.Remove(AppSecureStorageKeys.RefreshToken);
        _appSecureStorage.Remove(AppSecureStorageKeys.IdentityToken);
        _appSecureStorage.Remove(AppSecureStorageKeys.AccessTokenExpiration);
        _appSecureStorage.Remove(AppSecureStorageKeys.AuthenticationMethod);
    }

    /// <summary>
    /// Example: a setting of "60" yields now plus 60 minutes; a null or blank setting yields null
    /// so the caller falls back to the server's expiry. A non-numeric value makes Convert.ToInt32
    /// throw.
    /// </summary>
    public DateTimeOffset? GetAccessTokenExpirationFromAppSettings()
    {
        if (string.IsNullOrWhiteSpace(_appSettings[AccessTokenExpirationKey]))
        {
            return null;
        }

        return DateTimeOffset.Now.AddMinutes(Convert.ToInt32(_appSettings[AccessTokenExpirationKey], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Tokens are valid when none of them is null and accessToken be valid for the next 3 minutes.
    /// </summary>
    private static bool AreTokensValid(string? accessToken, string? refreshToken, DateTimeOffset? accessTokenExpiration)
    {
        // DateTimeOffset compares instants, so an expiry stored with a local offset is still
        // checked correctly against UtcNow. Example: if the advance were 3 minutes, a token
        // expiring 2 minutes from now fails and triggers a refresh.
        if (string.IsNullOrWhiteSpace(accessToken) || string.IsNullOrWhiteSpace(refreshToken) || accessTokenExpiration == null || accessTokenExpiration < DateTimeOffset.UtcNow.AddMinutes(InstoreConstants.AdvanceTimeToRefreshTokenMinutes))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns stored tokens unchanged while still valid; otherwise refreshes and persists them. A
    /// lock timeout and a logged failure both give three nulls, so callers can test the access
    /// token for null.
    /// </summary>
    public async Task<AuthenticationErrorResult> TryGetFromStorageAndRefreshTokens(IAuthenticationOptionsFactory authenticationOptionsFactory, CancellationToken cancellationToken = default)
    {
        // Wait max for the lockTimespan and if SemaphoreSlim is not available in that time, return default
        if (!await _lock.WaitAsync(LockTimeout, cancellationToken).ConfigureAwait(false))
        {
            return new AuthenticationErrorResult(null, null, null);
        }

        try
        {
            var (accessToken, refreshToken, accessTokenExpiration) = await GetAuthenticationNoLock().ConfigureAwait(false);
            if (AreTokensValid(accessToken, refreshToken, accessTokenExpiration))
            {
                return new AuthenticationErrorResult(accessToken, refreshToken, accessTokenExpiration);
            }

            // Refresh the tokens
            (accessToken, refreshToken, accessTokenExpiration) = await RefreshTokens(authenticationOptionsFactory, refreshToken!, cancellationToken).ConfigureAwait(false);

            if (AreTokensValid(accessToken, refreshToken, accessTokenExpiration))
            {
                // Identity token and sign-in method are read before SetAuthentication because it
                // removes every key first; a missing or non-numeric stored method becomes null and
                // stays unset afterwards.
                var identityToken = await _appSecureStorage.Get(AppSecureStorageKeys.IdentityToken).ConfigureAwait(false);
                var storedMethod = await _appSecureStorage.Get(AppSecureStorageKeys.AuthenticationMethod).ConfigureAwait(false);
                AuthenticationMethod? authenticationMethod = int.TryParse(storedMethod, NumberStyles.Integer, CultureInfo.InvariantCulture, out var methodValue) ? (AuthenticationMethod)methodValue : null;
                // Called while holding the lock, which works only because SetAuthentication never
                // waits on the semaphore.
                await SetAuthentication(accessToken!, refreshToken!, accessTokenExpiration!.Value, identityToken, authenticationMethod).ConfigureAwait(false);
                return new AuthenticationErrorResult(accessToken, refreshToken, accessTokenExpiration);
            }
        }
        catch (Exception ex)
        {
            // Exceptions from storage, the OIDC client or the expiry setting conversion end here
            // and fall through to the null result after the lock is released.
            _logger.LogError(ex, "Unable to get access tokens from SecureStorage");
        }
        finally
        {
            _lock.Release();
        }

        return new AuthenticationErrorResult(null, null, null);
    }

    /// <summary>
    /// Exchanges the refresh token through an OIDC client built from the saved sign-in method's
    /// options. Only a blank refresh token clears storage; missing options or a server error return
    /// nulls and leave the old tokens in place.
    /// </summary>
    private async Task<AuthenticationErrorResult> RefreshTokens(IAuthenticationOptionsFactory authenticationOptionsFactory, string refreshToken, CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrWhiteSpace(refreshToken))
        {
            RemoveAuthentication();
            return new AuthenticationErrorResult(null, null, null);
        }

        var authenticationOptions = await authenticationOptionsFactory.CreateFromSavedAuthenticationMethod().ConfigureAwait(false);

        if (authenticationOptions == null)
        {
            return new AuthenticationErrorResult(null, null, null);
        }

        var oidcClient = await authenticationOptions.CreateOidcClient().ConfigureAwait(false);
        var refreshTokenResult = await oidcClient.RefreshTokenAsync(refreshToken, cancellationToken: cancellationToken).ConfigureAwait(false);

        if (!refreshTokenResult.IsError)
        {
            return new AuthenticationErrorResult(refreshTokenResult.AccessToken, refreshTokenResult.RefreshToken, GetAccessTokenExpirationFromAppSettings() ?? refreshTokenResult.AccessTokenExpiration);
        }

        // The exception is built only to carry the server's error and description into the log; it
        // is never thrown.
        var ex = new InvalidOperationException("Failed to refresh access token")
        {
            Source = nameof(RefreshTokens),
            Data =
            {
                { "Error", refreshTokenResult.Error },
                { "Description", refreshTokenResult.ErrorDescription }
            }
        };
        _logger.LogError(ex, "Failed to refresh access token");

        return new AuthenticationErrorResult(null, null, null);
    }

    /// <summary>
    /// Reads without taking the semaphore, so it is meant for callers that already hold it. A
    /// missing or unparsable expiry comes back as null with the tokens intact, which AreTokensValid
    /// treats as expired, forcing a refresh.
    /// </summary>
    private async Task<AuthenticationErrorResult> GetAuthenticationNoLock()
    {
        try
        {
            var accessToken = await _appSecureStorage.Get(AppSecureStorageKeys.AccessToken).ConfigureAwait(false);
            var refreshToken = await _appSecureStorage.Get(AppSecureStorageKeys.RefreshToken).ConfigureAwait(false);
            DateTimeOffset? accessTokenExpiration = null;
            if (DateTimeOffset.TryParse(await _appSecureStorage.Get(AppSecureStorageKeys.AccessTokenExpiration).ConfigureAwait(false), CultureInfo.InvariantCulture, DateTimeStyles.None, out var accessTokenExpirationValue))
            {
                accessTokenExpiration = accessTokenExpirationValue;
            }
            else
            {
                _logger.LogWarning("Failed to parse access token expiration from secure storage: {AccessTokenExpiration}", accessTokenExpiration);
            }

            return new AuthenticationErrorResult(accessToken, refreshToken, accessTokenExpiration);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to get access token from secure storage");
        }

        _logger.LogWarning("Failed to get authentication from secure storage");
        return new AuthenticationErrorResult(null, null, null);
    }
}
