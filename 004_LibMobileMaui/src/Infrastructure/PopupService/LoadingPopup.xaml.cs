/*
 * Defines a Mopups loading popup page built from its XAML.
 */
using Mopups.Pages;

namespace LibMobileMaui.Infrastructure.PopupService;

public partial class LoadingPopup : PopupPage
{
    public LoadingPopup()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Returning true marks back presses as handled, so the back button doesn't close the popup.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        return true;
    }
}
