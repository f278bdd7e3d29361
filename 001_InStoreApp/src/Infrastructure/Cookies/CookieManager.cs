using System.Net;

namespace InStoreApp.Infrastructure.Cookies;

/// <summary>
/// The net10.0 counterpart of the Android cookie manager: the web view's cookies live in Container.
/// </summary>
public class CookieManager : ICookieManager
{
    public CookieContainer Container { get; private set; } = new();

    public void ClearCookies() => Container = new CookieContainer();
}
