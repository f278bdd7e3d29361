/*
 * Receives the browser redirect that ends a MAUI WebAuthenticator login, for any VIEW intent whose
 * URI scheme is the constant below.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace InStoreApp.Platforms.Android;

[Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
[IntentFilter([Intent.ActionView],
    Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable],
    DataScheme = CALLBACK_SCHEME)]
public class OidcCallbackActivity : Microsoft.Maui.Authentication.WebAuthenticatorCallbackActivity
{
    /// <summary>
    /// Must equal the scheme of the callback URI used to start authentication.
    /// </summary>
    private const string CALLBACK_SCHEME = "instore";
}
