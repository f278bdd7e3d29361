namespace InStoreApp.Infrastructure.Cookies;

/// <summary>
/// Clearing is all or nothing; this interface has no per-cookie or per-domain removal.
/// </summary>
public interface ICookieManager
{
    /// <summary>
    /// Clear all cookies stored in the cookie container.
    /// </summary>
    void ClearCookies();
}
