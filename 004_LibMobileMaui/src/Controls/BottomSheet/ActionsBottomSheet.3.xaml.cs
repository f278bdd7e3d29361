using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using LibMobileMaui.Controls.Popup.Message.Enums;
using System.Runtime.CompilerServices;
namespace LibMobileMaui.Controls.BottomSheet;

public partial class ActionsBottomSheet : BottomSheetPopup
{
    public Color SeparatorColor { get; set; } = Color.FromArgb("#E0E0E0");
    public int MaxHight {  get; set; } = 500;
    /// <summary>
    /// Bindings to this property default to TwoWay, so a binding without an explicit mode also
    /// writes changes back to its source. The default colour matches the initializer on
    /// SeparatorColor.
    /// </summary>
    public static readonly BindableProperty SeparatorColorProperty =
        BindableProperty.Create(
            nameof(SeparatorColor),
            typeof(Color),
            typeof(ActionsBottomSheet),
            Color.FromArgb("#E0E0E0"),
            BindingMode.TwoWay);
    /// <summary>
    /// Its default of 500 matches the MaxHight initializer, and it also defaults to TwoWay.
    /// </summary>
    public static readonly BindableProperty MaxHightProperty =
        BindableProperty.Create(
            nameof(MaxHight),
            typeof(int),
            typeof(ActionsBottomSheet),
            500,
            BindingMode.TwoWay);
}
