namespace LibMobileMaui.Infrastructure;

/// <summary>
/// Glyphs of the Material Icons font, registered as "MaterialIconsRegular".
/// </summary>
public static class MaterialIcons
{
    public const string CloseIcon = "\ue5cd";

    public const string KeyboardArrowLeftIcon = "\ue314";
}
