namespace LibMobileMaui.Controls.BottomSheet;

public partial class ButtonsBottomSheet : BottomSheetPopup
{
    /// <summary>
    /// InitializeComponent builds one button per entry of the view model's Buttons.
    /// </summary>
    public ButtonsBottomSheet() => InitializeComponent();
}
