namespace LibMobileMaui.Infrastructure;

/// <summary>
/// Builds icon images from a font glyph or an image file.
/// </summary>
public static class IconsFactory
{
    public static FontImageSource CreateFontImageSource(string glyph, Color color, double size = 24,
        string fontFamily = "MaterialIconsRegular") =>
        new()
        {
            Glyph = glyph,
            Color = color,
            Size = size,
            FontFamily = fontFamily
        };

    /// <summary>
    /// MAUI has no tint for images, so the file is shown in its own colours and color is not
    /// applied.
    /// </summary>
    public static Image FromFile(string file, Color color) =>
        new()
        {
            Source = ImageSource.FromFile(file)
        };
}
