/*
 * Keeps the BoxView's Color in step with BorderColor: the constructor copies the starting value,
 * and later changes go through the property-changed callback.
 */
namespace LibMobileMaui.Controls;

/// <summary>
/// A one unit high line across its container, drawn in BorderColor.
/// </summary>
public class Separator : BoxView
{
    /// <summary>
    /// The callback does not run for the default value, which is why the constructor sets Color
    /// itself.
    /// </summary>
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
        nameof(BorderColor),
        typeof(Color),
        typeof(Separator),
        Color.FromArgb("#C0C0C0"),
        propertyChanged: (bindable, _, newValue) => ((Separator)bindable).Color = (Color)newValue);

    public Separator()
    {
        HeightRequest = 1;
        HorizontalOptions = LayoutOptions.Fill;
        Color = BorderColor;
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }
}
