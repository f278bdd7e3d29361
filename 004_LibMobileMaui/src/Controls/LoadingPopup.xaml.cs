/*
 * Popup page that swallows back-button presses, so the back button cannot close it.
 */
using Mopups.Pages;

namespace LibMobileMaui.Controls;

public partial class LoadingPopup : PopupPage
{
    public LoadingPopup()
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed() => true;
}
