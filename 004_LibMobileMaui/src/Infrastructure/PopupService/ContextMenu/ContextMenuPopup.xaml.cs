using Mopups.Pages;

namespace LibMobileMaui.Infrastructure.PopupService.ContextMenu;

/// <summary>
/// A menu of ContextMenuItem rows placed at the ContextMenuPopupModel's X and Y.
/// </summary>
public partial class ContextMenuPopup : PopupPage
{
    public ContextMenuPopup()
    {
        InitializeComponent();
    }
}
