// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
namespace CommunityToolkit.Maui.Views;

/// <summary>A bordered box that shows a short text, such as a person's initials.</summary>
public class AvatarView : Border
{
    /// <summary>
    /// The text starts as an empty string in this stub, where the toolkit's AvatarView shows "?"
    /// until a text is set.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(AvatarView), string.Empty);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor), typeof(Color), typeof(AvatarView), Colors.Black);

    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
        nameof(FontSize), typeof(double), typeof(AvatarView), 14d);

    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
        nameof(FontAttributes), typeof(FontAttributes), typeof(AvatarView), FontAttributes.None);

    public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(
        nameof(BorderWidth), typeof(double), typeof(AvatarView), 1d,
        propertyChanged: (bindable, _, newValue) => ((AvatarView)bindable).StrokeThickness = (double)newValue);

    /// <summary>
    /// This stub sets only the label and the stroke thickness: no size, padding, stroke colour or
    /// rounded shape, unlike the toolkit's AvatarView, which starts as a fixed-size, rounded,
    /// centred box.
    /// </summary>
    public AvatarView()
    {
        var label = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
        label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
        Content = label;
        StrokeThickness = BorderWidth;
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public FontAttributes FontAttributes
    {
        get => (FontAttributes)GetValue(FontAttributesProperty);
        set => SetValue(FontAttributesProperty, value);
    }

    public double BorderWidth
    {
        get => (double)GetValue(BorderWidthProperty);
        set => SetValue(BorderWidthProperty, value);
    }
}
