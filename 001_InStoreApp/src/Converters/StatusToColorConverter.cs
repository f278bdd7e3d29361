/*
 * Maps a CountGroupHeader's status to a text color, with light and dark theme variants. Any other
 * value, and any status other than New, InProgress or Paused, gets the theme's default text color.
 */
using InStoreApp.Infrastructure;
using InStoreApp.Resources.Styles;
using InStoreBackend.Contracts.CountGroup;
using System.Globalization;

namespace InStoreApp.Converters;
public class StatusToColorConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// The theme is read on every call, so the color follows whichever theme is active when the
		// binding converts.
		Color defaultColor = (Helpers.IsLightTheme()) ? AppColors.TextDefault : AppColors.TextDefaultDark;

		if (value is not CountGroupHeader countGroupHeader)
			return defaultColor;

		// New uses one color for both themes, while InProgress and Paused each pick a variant for
		// the current theme.
		return countGroupHeader.Status switch
		{
			CountGroupStatus.New => AppColors.DiscoverDefault,
			CountGroupStatus.InProgress => (Helpers.IsLightTheme()) ? AppColors.InformationDefault : AppColors.InformationDefaultDark,
			CountGroupStatus.Paused => (Helpers.IsLightTheme()) ? AppColors.ContrastDefault : AppColors.ContrastDefaultDark,
			_ => defaultColor
		};
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for StatusToColorConverter.");
	}
}
