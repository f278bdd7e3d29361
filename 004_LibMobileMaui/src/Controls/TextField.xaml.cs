/*
 * Exposes text, placeholder, keyboard type and an optional left view as bindable properties for
 * the markup that InitializeComponent loads.
 */
namespace LibMobileMaui.Controls;

/// <summary>
/// A bordered text input with an optional view on its left, e.g. a country code picker.
/// </summary>
public partial class TextField : ContentView
{
    /// <summary>
    /// Two-way by default, so text typed into the control is written back to the bound source; null
    /// until set.
    /// </summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
        nameof(Text), typeof(string), typeof(TextField), null, BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
        nameof(Placeholder), typeof(string), typeof(TextField));

    /// <summary>
    /// Starts as the default keyboard; a caller can set another, e.g. Keyboard.Numeric for number
    /// input.
    /// </summary>
    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(
        nameof(Keyboard), typeof(Keyboard), typeof(TextField), Keyboard.Default);

    /// <summary>
    /// Null until a view is supplied, so the left side is optional.
    /// </summary>
    public static readonly BindableProperty LeftContentProperty = BindableProperty.Create(
        nameof(LeftContent), typeof(View), typeof(TextField));

    public TextField()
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

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public View LeftContent
    {
        get => (View)GetValue(LeftContentProperty);
        set => SetValue(LeftContentProperty, value);
    }
}
