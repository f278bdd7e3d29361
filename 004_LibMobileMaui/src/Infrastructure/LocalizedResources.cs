namespace LibMobileMaui.Infrastructure;

/// <summary>
/// Texts the library shows on its own.
/// </summary>
public static class LocalizedResources
{
    public static string NoOptionsAvailable => "No options available";

    public static string Error => "Error";

    public static string Ok => "Ok";
}
