namespace LibMobileMaui.Controls.BottomSheet;

public partial class InputBottomSheet : BottomSheetPopup
{
    /// <summary>
    /// InitializeComponent builds the input field and the footer buttons; the return key runs the
    /// view model's ValidatePrimaryButtonCommand.
    /// </summary>
    public InputBottomSheet() => InitializeComponent();
}
