/*
 * Declares the authentication contracts: which login method was used, factories for the app's HTTP
 * client and handler that can each be reset, and helpers that store, read, remove and refresh a
 * token set.
 */
namespace InStoreApp.Infrastructure.Authentication;

using InStoreApp.Infrastructure.Authentication.Options;

public enum AuthenticationMethod
{
    /// <summary>
    /// Unknown is the first member, so it is the default value of this enum.
    /// </summary>
    Unknown,
    Email,
    Cashier,
}

public interface IAppHttpClientManager
{
    AppHttpClient GetAppHttpClient();

    void Reset();
}

public interface IAppHttpHandlerFactory
{
    AppHttpHandler GetAppHttpHandler();

    void Reset();
}

public interface IAuthenticationHelpers
{
    bool IsLocalDevEnvironment { get; }

    /// <summary>
    /// identityToken and authenticationMethod default to null, so callers may store only the access
    /// token, refresh token and expiry.
    /// </summary>
    Task SetAuthentication(string accessToken, string refreshToken, DateTimeOffset accessTokenExpiration, string? identityToken = null, AuthenticationMethod? authenticationMethod = null);

    Task<(string? AccessToken, string? RefreshToken, DateTimeOffset? AccessTokenExpiration)> GetAuthentication(CancellationToken cancellationToken = default);

    void RemoveAuthentication();

    DateTimeOffset? GetAccessTokenExpirationFromAppSettings();

    /// <summary>
    /// Receives the options factory on each call rather than holding one, and returns the same
    /// nullable triple as GetAuthentication.
    /// </summary>
    Task<(string? AccessToken, string? RefreshToken, DateTimeOffset? AccessTokenExpiration)> TryGetFromStorageAndRefreshTokens(IAuthenticationOptionsFactory authenticationOptionsFactory, CancellationToken cancellationToken = default);
}
