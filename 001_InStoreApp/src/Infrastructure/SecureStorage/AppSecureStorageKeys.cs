/*
 * Names the secure-storage keys for tokens, token expiry, authentication method and last activity
 * time; each property returns its own name as the key string.
 */
namespace InStoreApp.Infrastructure.SecureStorage;

/// <summary>
/// Constains all keys stored on secure storage
/// </summary>
public static class AppSecureStorageKeys
{
    public static string AccessToken => "AccessToken";
    public static string RefreshToken => "RefreshToken";
    public static string IdentityToken => "IdentityToken";
    public static string AccessTokenExpiration => "AccessTokenExpiration";
    public static string AuthenticationMethod => "AuthenticationMethod";
    public static string LastActivityTime => "LastActivityTime";
}
