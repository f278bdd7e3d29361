/*
 * Builds the Border style for a section tab. The bound LineSectionGroup is compared with the
 * binding parameter: the matching group gets the contrast colour as its background, and every
 * other group gets the surface colour. Each colour is chosen for the current light or dark theme.
 */
using System.Globalization;
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Resources.Styles;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class BorderSelectedConverter : IValueConverter
{
	public Object? Convert(Object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
        // With no group or no parameter there is nothing to compare, so null is returned instead
        // of a style.
        if (value is not LineSectionGroup lineSectionGroup || parameter is null)
			return null;

        // The enum name is compared without case, so NotProcessed against the parameter
        // "notprocessed" counts as selected.
        var backgroundColor = string.Equals(lineSectionGroup.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase)
            ? (Helpers.IsLightTheme()
                    ? AppColors.ContrastDefault
                    : AppColors.ContrastDefaultDark)
            : (Helpers.IsLightTheme()
                    ? AppColors.SurfaceDefault
                    : AppColors.SurfaceDefaultDark);

        // The stroke does not depend on selection, so selected and unselected tabs share the same
        // outline.
        var borderColor = Helpers.IsLightTheme() ? AppColors.ContrastDefault : AppColors.ContrastDefaultDark;

        var style = new Style(typeof(Border))
		{
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor },
				new Setter { Property = Border.StrokeProperty, Value = borderColor }
			}
		};

		return style;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for BorderSelectedConverter.");
}
