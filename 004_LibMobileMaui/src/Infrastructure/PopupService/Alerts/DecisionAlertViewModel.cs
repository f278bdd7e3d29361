/*
 * Backs a two-choice alert: the accept and cancel commands close it through the injected popup
 * service, passing true or false, and AwaitResult holds a task completion source for awaiting the
 * result.
 */
using AsyncAwaitBestPractices.MVVM;
using System.Windows.Input;

namespace LibMobileMaui.Infrastructure.PopupService.Alerts;

public class DecisionAlertViewModel : AlertViewModel, IAwaitablePopup
{
    IPopupService popupService;

    public DecisionAlertViewModel(IPopupService popupService)
    {
        this.popupService = popupService;
    }

    public string AcceptButtonText { get; set; }
    public string CancelButtonText { get; set; }

    /// <summary>
    /// Each read of this property creates a new command instance.
    /// </summary>
    public ICommand AcceptButton => new AsyncCommand(async () =>
    {
        await popupService.PopAsync<DecisionAlertViewModel>(true);
    });

    public ICommand CancelButton => new AsyncCommand(async () =>
    {
        await popupService.PopAsync<DecisionAlertViewModel>(false);
    });

    public TaskCompletionSource<object> AwaitResult { get; set; }
}
