/*
 * Turns a boolean into a border colour. True gives the default border colour for the current light
 * or dark theme, and false, null or any non-boolean value gives Transparent.
 */
using System.Globalization;
using InStoreApp.Infrastructure;
using InStoreApp.Resources.Styles;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InStoreApp.Converters;

public class BorderVisibleConverter : IValueConverter
{
	public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		return value is bool isValue && isValue
			? (Helpers.IsLightTheme()
                    ? AppColors.BorderDefault
                    : AppColors.BorderDefaultDark)
			: Colors.Transparent;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for BorderVisibleConverter.");
}
