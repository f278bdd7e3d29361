using System.Globalization;

namespace InStoreBackend.Contracts;

/// <summary>
/// The languages the app is offered in; English is the default.
/// </summary>
public static class SupportedCultures
{
    public static readonly CultureInfo English = new("en-US");
    public static readonly CultureInfo Norwegian = new("nb-NO");
    public static readonly CultureInfo Swedish = new("sv-SE");
    public static readonly CultureInfo Finnish = new("fi-FI");

    public static CultureInfo Default => English;

    public static CultureInfo[] GetAll() => [English, Norwegian, Swedish, Finnish];
}
