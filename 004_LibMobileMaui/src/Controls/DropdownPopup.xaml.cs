using Mopups.Pages;

namespace LibMobileMaui.Controls;

/// <summary>
/// The opened list of a Dropdown, placed at the DropdownPopupModel's X and Y.
/// </summary>
public partial class DropdownPopup : PopupPage
{
    public DropdownPopup()
    {
        InitializeComponent();
    }
}
