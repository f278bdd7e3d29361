/*
 * Extends BottomSheetPopup with separator color and maximum height backed by bindable properties;
 * InitializeComponent builds its content from the paired XAML.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
    public Color SeparatorColor
    {
        get => (Color)GetValue(SeparatorColorProperty);
        set => SetValue(SeparatorColorProperty, value);
    }

    public int MaxHight
    {
        // Unboxing cast, so the stored value must be a boxed int.
        get => (int)GetValue(MaxHightProperty);
        set => SetValue(MaxHightProperty, value);
    }

    public ActionsBottomSheet()
    {
        InitializeComponent();
    }
}
