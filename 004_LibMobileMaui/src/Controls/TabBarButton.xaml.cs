/*
 * Vertical stack control built from its XAML markup that exposes a bindable TabButtonModel for
 * bindings to supply.
 */
namespace LibMobileMaui.Controls;

public partial class TabBarButton : VerticalStackLayout
{
    /// <summary>
    /// Defaults to null, and bindings without an explicit mode run one way, from the source into
    /// this control.
    /// </summary>
    public static readonly BindableProperty TabButtonModelProperty =
        BindableProperty.Create(
            nameof(TabButtonModel),
            typeof(TabButtonModel),
            typeof(TabBarButton),
            null,
            defaultBindingMode: BindingMode.OneWay
            );

    public TabButtonModel TabButtonModel
    {
        get => (TabButtonModel)GetValue(TabButtonModelProperty);
        set => SetValue(TabButtonModelProperty, value);
    }

    public TabBarButton()
    {
        InitializeComponent();
    }
}
