/*
 * Returns true for a decimal zero or for null, and false for anything else. ConvertBack maps true
 * to 0 and false to 1.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class IsTrueIfValueIsZeroConverter : IValueConverter
{
    public object? Convert(object? value, Type? targetType, [DisallowNull] object? parameter, [DisallowNull] CultureInfo culture)
    {
		// && binds tighter than ||, so null alone returns true, while a non-decimal such as an int
		// 0 returns false.
		if (value is decimal decimalValue && decimalValue == 0 || value is null)
			return true;
		return false;
	}

    public object? ConvertBack(object? value, Type? targetType, [DisallowNull] object? parameter, [DisallowNull] CultureInfo culture)
    {
		// A value that is not a boolean maps back to 0, the same as true.
		if (value is not bool boolValue)
			return 0m;
		
		return boolValue ? 0m : 1m;
	}
}
