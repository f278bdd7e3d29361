/*
 * Removes all Android WebView cookies, and does nothing when the cookie manager instance is null.
 */
using InStoreApp.Infrastructure.Cookies;
using Android.Webkit;

namespace InStoreApp.Platforms.Android.Cookies
{
    public class AndroidCookieManager : ICookieManager
    {
        public void ClearCookies()
        {
            CookieManager.Instance?.RemoveAllCookies(null);
        }
    }
}
