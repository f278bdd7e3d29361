/*
 * Turns a decimal into true when it is not zero. ConvertBack maps true to 1 and false to 0.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsTrueIfValueIsNotZeroConverter : IValueConverter
{
    public object? Convert(object? value, Type? targetType, [DisallowNull] object? parameter, [DisallowNull] CultureInfo culture)
    {
        // Only a boxed decimal passes this check, so an int or double 5 gives false.
        if(value is not decimal decimalValue) return false;
		return decimalValue != 0;
	}

    public object? ConvertBack(object? value, Type? targetType, [DisallowNull] object? parameter, [DisallowNull] CultureInfo culture)
    {
		// A value that is not a boolean maps back to 0, the same as false.
		if (value is not bool boolValue) return 0m;

		return boolValue ? 1m : 0m;
	}
}
