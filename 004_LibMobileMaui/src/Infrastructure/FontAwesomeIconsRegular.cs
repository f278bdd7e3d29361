namespace LibMobileMaui.Infrastructure;

/// <summary>
/// Glyphs of the Font Awesome regular icon font.
/// </summary>
public static class FontAwesomeIconsRegular
{
    public const string XMark = "\uf00d";
}
