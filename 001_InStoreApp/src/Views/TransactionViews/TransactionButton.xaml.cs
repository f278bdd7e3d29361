using System.Windows.Input;

namespace InStoreApp.Views.TransactionViews;

/// <summary>
/// One row of the transaction list: an icon, the transaction's name and an arrow. A tap anywhere in
/// the row runs ButtonCommand.
/// </summary>
public partial class TransactionButton : ContentView
{
    public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(TransactionButton));
    public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(TransactionButton));
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TransactionButton));

    public ICommand ButtonCommand
    {
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }

    /// <summary>
    /// A glyph string drawn with the MaterialIconsRegular font, not an image path.
    /// </summary>
    public string IconSource
    {
        get => (string)GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// InitializeComponent must run first so the x:Reference bindings to this view resolve.
    /// </summary>
    public TransactionButton()
    {
        InitializeComponent();
    }
}
