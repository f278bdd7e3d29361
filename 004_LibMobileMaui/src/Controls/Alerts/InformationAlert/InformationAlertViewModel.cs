/*
 * Backs an information popup alert, routing both buttons through the injected popup service:
 * closing pops this view model's popup, while accepting asks the service to show any information
 * alerts still stacked.
 */
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace LibMobileMaui.Controls.Alerts.InformationAlert;

public class InformationAlertViewModel : AlertViewModel
{
	private IPopupService _popupService;

	public InformationAlertViewModel(IPopupService popupService) {
		_popupService = popupService;
	}
	public string AcceptButtonText { get; set;  }

    /// <summary>
    /// Each read of a command property builds a new AsyncCommand instance.
    /// </summary>
    public ICommand CloseButton => new AsyncAwaitBestPractices.MVVM.AsyncCommand(async () =>
	{
		await _popupService.PopAsync<InformationAlertViewModel>(false, true);
	});

	public ICommand AcceptButton => new AsyncAwaitBestPractices.MVVM.AsyncCommand(async () =>
	{
		await _popupService.DisplayInformationAlertsIfPresentInStack();
	});
}
