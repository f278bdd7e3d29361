/*
 * Defines the app's palette as Color values parsed from hex, with a light color and, for most, a
 * counterpart of the same name ending in Dark.
 */
namespace InStoreApp.Resources.Styles;

/// <summary>
/// Static readonly rather than const because Color is a class; each value is parsed once, when the
/// type is first used.
/// </summary>
public static class AppColors
{
    // Surface
    public static readonly Color SurfaceDefault = Color.FromArgb("#FFFFFF");
    public static readonly Color SurfaceHover = Color.FromArgb("#F5F5F5");

    // Text
    public static readonly Color TextDefault = Color.FromArgb("#191919");
    public static readonly Color TextMedium = Color.FromArgb("#5C5C5C");
    public static readonly Color TextInverted = Color.FromArgb("#FFFFFF");
    public static readonly Color TextLight = Color.FromArgb("#B3B3B3");

    // Border
    public static readonly Color BorderDefault = Color.FromArgb("#E0E0E0");
    public static readonly Color BorderLight = Color.FromArgb("#EBEBEB");
    public static readonly Color BorderField = Color.FromArgb("#CCCCCC");

    // Contrast
    public static readonly Color ContrastDefault = Color.FromArgb("#424242");

    // Disabled
    public static readonly Color DisabledDefault = Color.FromArgb("#0000000A");

    // Primary
    public static readonly Color PrimaryDefault = Color.FromArgb("#3B836F");
    public static readonly Color PrimarySurface = Color.FromArgb("#D1E7DD");

    // Information
    public static readonly Color InformationDefault = Color.FromArgb("#0077DD");

    // Error
    public static readonly Color ErrorDefault = Color.FromArgb("#DB3751");
    public static readonly Color ErrorInput = Color.FromArgb("#C00426");

    // Dark variants
    public static readonly Color SurfaceDefaultDark = Color.FromArgb("#242424");
    public static readonly Color SurfaceHoverDark = Color.FromArgb("#393939");

    public static readonly Color TextDefaultDark = Color.FromArgb("#E6E6E6");
    public static readonly Color TextMediumDark = Color.FromArgb("#CCCCCC");
    public static readonly Color TextInvertedDark = Color.FromArgb("#191919");
    public static readonly Color TextLightDark = Color.FromArgb("#808080");

    public static readonly Color BorderDefaultDark = Color.FromArgb("#474747");
    public static readonly Color BorderLightDark = Color.FromArgb("#2D2D2D");
    public static readonly Color BorderFieldDark = Color.FromArgb("#5C5C5C");

    public static readonly Color ContrastDefaultDark = Color.FromArgb("#E0E0E0");

    public static readonly Color DisabledDefaultDark = Color.FromArgb("#2D2D2D");

    /// <summary>
    /// Both primary dark shades use the same value, so in the dark set they cannot be told apart.
    /// </summary>
    public static readonly Color PrimaryDefaultDark = Color.FromArgb("#aacec0");
    public static readonly Color PrimarySurfaceDark = Color.FromArgb("#aacec0");

    public static readonly Color InformationDefaultDark = Color.FromArgb("#86a0be");

    /// <summary>
    /// Same hex digits as ErrorDefault, written in lower case.
    /// </summary>
    public static readonly Color ErrorDefaultDark = Color.FromArgb("#db3751");
    public static readonly Color ErrorInputDark = Color.FromArgb("#ff878f");

    /// <summary>
    /// The success and discover colors have no Dark counterpart.
    /// </summary>
    public static readonly Color SuccessDefault = Color.FromArgb("#0C8955");
    public static readonly Color DiscoverDefault = Color.FromArgb("#865AEC");

    // Click / Hover Effect
    public static readonly Color ClickEffect = Color.FromArgb("#09000000");
    /// <summary>
    /// Eight-digit strings put alpha first: 0x09 is 9/255, about 3.5% opacity, so ClickEffect lays
    /// a faint black over content and this one a faint white.
    /// </summary>
    public static readonly Color ClickEffectDark = Color.FromArgb("#09FFFFFF");
}
