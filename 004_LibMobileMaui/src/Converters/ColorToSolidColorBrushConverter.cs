using System.Globalization;

namespace LibMobileMaui.Converters;

/// <summary>
/// Paints with the bound colour; a value that is not a Color gives no brush.
/// </summary>
public class ColorToSolidColorBrushConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is Color color ? new SolidColorBrush(color) : null;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        (value as SolidColorBrush)?.Color;
}
