/*
 * Defines an information alert popup whose view model supplies accept-button text and a command
 * that closes the topmost Mopups popup.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace LibMobileMaui.Infrastructure.PopupService.Alerts
{
    public partial class InformationAlert
    {
        public InformationAlert()
        {
            InitializeComponent();
        }
    }

    public class InformationAlertViewModel : AlertViewModel
    {
        public string AcceptButtonText { get; set; }

        public ICommand AcceptButton => new Command(() =>
        {
            // Passing true animates the dismissal.
            Mopups.Services.MopupService.Instance.PopAsync(true);
        });
    }
}
