using System.Globalization;

namespace LibMobileMaui.Converters;

/// <summary>
/// Gives the Material Icons arrow for an expandable section: expand_less when it is expanded,
/// expand_more otherwise.
/// </summary>
public class IsExpandedToGlyphConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is true ? "\ue5ce" : "\ue5cf";

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
