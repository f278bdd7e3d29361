/*
 * Backs an information alert popup: closing pops this alert type through the injected popup
 * service, while accepting asks that service to show any information alerts still in its stack.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Controls.Alerts;

public class InformationAlertViewModel : AlertViewModel
{
    private readonly IPopupService _popupService;

    public InformationAlertViewModel(IPopupService popupService)
    {
        _popupService = popupService;
    }

    public string AcceptButtonText { get; set; }

    /// <summary>
    /// Expression-bodied, so every read of this property builds a new command; the same holds for
    /// AcceptButton.
    /// </summary>
    public ICommand CloseButton => new AsyncCommand(async () =>
    {
        await _popupService.PopAsync<InformationAlertViewModel>(false, true);
    });

    public ICommand AcceptButton => new AsyncCommand(async () =>
    {
        await _popupService.DisplayInformationAlertsIfPresentInStack();
    });
}
