/*
 * Exposes text, placeholder, password mode and corner radius as bindable properties for the markup
 * that InitializeComponent loads.
 */
namespace LibMobileMaui.Controls;

/// <summary>
/// A text input inside a border whose corners are set one by one, so two of them can be stacked
/// into one rounded block.
/// </summary>
public partial class BorderedEntry : ContentView
{
    /// <summary>
    /// Two-way by default, so text typed into the control is written back to the bound source; null
    /// until set.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(BorderedEntry), null, BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        nameof(Placeholder), typeof(string), typeof(BorderedEntry));

    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
        nameof(IsPassword), typeof(bool), typeof(BorderedEntry), false);

    /// <summary>
    /// The default of 8 rounds all four corners; a CornerRadius with different values per corner
    /// rounds only the chosen ones, e.g. top corners only for the upper of two stacked entries.
    /// </summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
        nameof(CornerRadius), typeof(CornerRadius), typeof(BorderedEntry), new CornerRadius(8));

    public BorderedEntry()
    {
        InitializeComponent();
    }

    public string Text
    {
        // Returns null while unset, because the property's default is null.
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public bool IsPassword
    {
        get => (bool)GetValue(IsPasswordProperty);
        set => SetValue(IsPasswordProperty, value);
    }

    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }
}
