/*
 * A reusable side-menu button view that declares bindable properties for its command, icon source,
 * text, arrow and top and bottom border flags, so callers can set or bind them from XAML or code.
 * The constructor loads the markup half of this partial class.
 */
using System.Windows.Input;

namespace InStoreApp.Views.MenuPage;

public partial class SideMenuButtonView : ContentView
{
    /// <summary>
    /// No default value is passed here, so ButtonCommand, ButtonIconSource and ButtonText stay null
    /// until a caller sets them.
    /// </summary>
    public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(SideMenuButtonView));
    public static readonly BindableProperty ButtonIconSourceProperty = BindableProperty.Create(nameof(ButtonIconSource), typeof(string), typeof(SideMenuButtonView));
    public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(SideMenuButtonView));
    /// <summary>
    /// The defaults show the arrow and the bottom border but hide the top border, so callers only
    /// set these flags to change that.
    /// </summary>
    public static readonly BindableProperty IsWithArrowProperty = BindableProperty.Create(nameof(IsWithArrow), typeof(bool), typeof(SideMenuButtonView), true);
    public static readonly BindableProperty IsTopBorderVisibleProperty = BindableProperty.Create(nameof(IsTopBorderVisible), typeof(bool), typeof(SideMenuButtonView), false);
    public static readonly BindableProperty IsBottomBorderVisibleProperty = BindableProperty.Create(nameof(IsBottomBorderVisible), typeof(bool), typeof(SideMenuButtonView), true);

    /// <summary>
    /// These wrappers only forward to GetValue and SetValue. Bindings and styles write through the
    /// BindableProperty directly, so logic added to a setter would not run for bound values.
    /// </summary>
    public ICommand ButtonCommand
    {
        get => (ICommand)GetValue(ButtonCommandProperty);
        set => SetValue(ButtonCommandProperty, value);
    }
    public string ButtonIconSource
    {
        get => (string)GetValue(ButtonIconSourceProperty);
        set => SetValue(ButtonIconSourceProperty, value);
    }
    public string ButtonText
    {
        get => (string)GetValue(ButtonTextProperty);
        set => SetValue(ButtonTextProperty, value);
    }
    public bool IsWithArrow
    {
        get => (bool)GetValue(IsWithArrowProperty);
        set => SetValue(IsWithArrowProperty, value);
    }
    public bool IsTopBorderVisible
    {
        get => (bool)GetValue(IsTopBorderVisibleProperty);
        set => SetValue(IsTopBorderVisibleProperty, value);
    }
    public bool IsBottomBorderVisible
    {
        get => (bool)GetValue(IsBottomBorderVisibleProperty);
        set => SetValue(IsBottomBorderVisibleProperty, value);
    }

    public SideMenuButtonView()
    {
        // This builds the elements declared in the markup, so it must run before anything uses
        // them.
        InitializeComponent();
    }
}
