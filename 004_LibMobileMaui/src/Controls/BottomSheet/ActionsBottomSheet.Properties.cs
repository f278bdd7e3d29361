using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using System.Runtime.CompilerServices;
namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
    /// <summary>
    /// Bindings to this property default to TwoWay, so a binding without an explicit mode also
    /// writes changes back to its source.
    /// </summary>
    public static readonly BindableProperty SeparatorColorProperty =
        BindableProperty.Create(
            nameof(SeparatorColor),
            typeof(Color),
            typeof(ActionsBottomSheet),
            Color.FromArgb("#E0E0E0"),
            BindingMode.TwoWay);
    /// <summary>
    /// Defaults to 500, and also binds TwoWay by default.
    /// </summary>
    public static readonly BindableProperty MaxHightProperty =
        BindableProperty.Create(
            nameof(MaxHight),
            typeof(int),
            typeof(ActionsBottomSheet),
            500,
            BindingMode.TwoWay);
}
