/*
 * App-wide helpers: one reports whether the running application requests the light theme, the
 * other maps a language code to a supported culture.
 */
using System.Globalization;
using InStoreBackend.Contracts;

namespace InStoreApp.Infrastructure;

public static class Helpers
{
    public static bool IsLightTheme() =>
        Application.Current!.RequestedTheme == AppTheme.Light;

    public static CultureInfo FromShortCode(string code)
    {
        // Any unmatched code, including null, falls through to English.
        return code switch
        {
            "en" => SupportedCultures.English,
            "no" => SupportedCultures.Norwegian,
            "sv" => SupportedCultures.Swedish,
            "fi" => SupportedCultures.Finnish,
            _ => SupportedCultures.English
        };
    }
}
