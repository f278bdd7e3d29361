/*
 * Builds a Frame style from a cart section group, with a contrast background when the group's text
 * matches the binding parameter and a surface background otherwise, and picks light or dark colour
 * variants from the current theme.
 */
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart;
using InStoreApp.Resources.Styles;
using System.Globalization;

namespace InStoreApp.Converters;

/// <summary>
/// Adapts a <see cref="LineSectionGroup"/> to a highlighted <see cref="Style"/>.
/// Intended for use in a Frame's "Style" property.
/// </summary>
public class FrameSelectedConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-LineSectionGroup value or a null parameter falls through to return null.
        if (value is LineSectionGroup sectionGroup && parameter != null)
        {
            // Both sides are matched by their ToString text, ignoring case: group text "Produce"
            // with parameter "produce" gets the contrast background.
            var backgroundColor = string.Equals(sectionGroup.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase)
                ? (Helpers.IsLightTheme() ? AppColors.ContrastDefault : AppColors.ContrastDefaultDark)
                : (Helpers.IsLightTheme() ? AppColors.SurfaceDefault : AppColors.SurfaceDefaultDark);

            // The border is the contrast colour whether or not the group matches, so only the
            // background marks selection.
            var borderColor = Helpers.IsLightTheme() ? AppColors.ContrastDefault : AppColors.ContrastDefaultDark;

            return new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor },
                    new Setter { Property = Frame.BorderColorProperty, Value = borderColor }
                }
            };
        }
        return null;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException("Two-way conversion not supported for FrameSelectedConverter.");
}
