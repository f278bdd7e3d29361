using System.Globalization;
using InStoreApp.Infrastructure;
using InStoreApp.Resources.Styles;
using InStoreBackend.Contracts.CountGroup;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

/// <summary>
/// Any status other than New, and only for a CountGroupHeader, gets the primary colour;
/// anything else, including null, gets the text colour.
/// </summary>
class CountItemVisibleConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is CountGroupHeader countGroupHeader && countGroupHeader.Status != CountGroupStatus.New)
			return Helpers.IsLightTheme() ? AppColors.PrimaryDefault : AppColors.PrimaryDefaultDark;

		return Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for CountItemVisibleConverter.");
}
