/*
 * Turns a bool into localized "Yes" or "No" text, or an empty string when the lookup returns null.
 */
using InStoreApp.Services.Language;

namespace InStoreApp.Infrastructure;

public static class BoolExtensions
{
    public static string ToYesNoString(this bool value) =>
        value
            ? LanguageService.Instance["Yes"] ?? string.Empty
            : LanguageService.Instance["No"] ?? string.Empty;
}
