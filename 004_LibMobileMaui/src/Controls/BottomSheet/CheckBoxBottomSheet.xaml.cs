/*
 * Code-behind whose constructor only builds the sheet from its XAML.
 */
namespace LibMobileMaui.Controls.BottomSheet;

public partial class CheckBoxBottomSheet : BottomSheetPopup
{
    public CheckBoxBottomSheet() => InitializeComponent();
}
