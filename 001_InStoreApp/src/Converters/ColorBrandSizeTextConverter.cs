/*
 * Builds an item's attribute caption from its brand, colour and size, in that order, separated by
 * commas.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Models.Item;

namespace InStoreApp.Converters;

public class ColorBrandSizeTextConverter : IValueConverter
{
    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (value is not ItemModel item)
            return string.Empty;

        // Null or blank parts are dropped before joining. For example, brand "Oak", no colour and
        // size "M" give "Oak, M", and all blank gives an empty string.
        var parts = new[] { item.Brand, item.Color, item.Size }
                     .Where(s => !string.IsNullOrWhiteSpace(s));

        return string.Join(", ", parts);
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException("Two-way conversion is not supported for ColorBrandSizeTextConverter.");
}
