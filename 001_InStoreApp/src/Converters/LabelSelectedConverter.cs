/*
 * Builds a Label style whose text color shows whether a LineSectionGroup value matches the binding
 * parameter. It picks the light or dark color pair for the current theme on every Convert call.
 */
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Resources.Styles;
using System.Globalization;

namespace InStoreApp.Converters;
public class LabelSelectedConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is not LineSectionGroup section || parameter is null)
			return null;

		// Matching compares the section's ToString text with the parameter's text and ignores
		// case, so a lowercase parameter still marks its section as selected.
		bool isSelected = string.Equals(section.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);

		return new Style(typeof(Label))
		{
			Setters =
			{
				new Setter
				{
					// A selected section gets the inverted text color and any other section gets
					// the contrast default; each branch then takes its light or dark variant.
					Property = Label.TextColorProperty,
					Value = isSelected ? Helpers.IsLightTheme() ? AppColors.TextInverted : AppColors.TextInvertedDark : Helpers.IsLightTheme() ? AppColors.ContrastDefault : AppColors.ContrastDefaultDark
				}
			}
		};
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion not supported for LabelSelectedConverter.");
	}
}
