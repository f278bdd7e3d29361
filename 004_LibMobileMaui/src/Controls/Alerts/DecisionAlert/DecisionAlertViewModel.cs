/*
 * View model for a two-button decision popup: accept pops it with true, while cancel and close
 * both pop it with false, each through the injected popup service.
 */
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Controls.Alerts.DecisionAlert;

public class DecisionAlertViewModel : AlertViewModel, IAwaitablePopup
{
    private readonly IPopupService PopupService;

    public DecisionAlertViewModel(IPopupService popupService)
    {
        PopupService = popupService;
    }

    public string AcceptButtonText { get; set; } = null!;
    public string CancelButtonText { get; set; } = null!;
    public bool IsDangerWarningPopup { get; set; }

    /// <summary>
    /// Label and value lines shown under the message; null shows none.
    /// </summary>
    public List<InfoRow>? InfoRows { get; set; }
    
    /// <summary>
    /// Each read of these properties builds a new command, and cancel and close differ from accept
    /// only in the first argument passed to PopAsync.
    /// </summary>
    public System.Windows.Input.ICommand AcceptButton => new AsyncCommand(async () => { await PopupService.PopAsync<DecisionAlertViewModel>(true, true); });
    public System.Windows.Input.ICommand CancelButton => new AsyncCommand(async () => { await PopupService.PopAsync<DecisionAlertViewModel>(false, true); });
    public System.Windows.Input.ICommand CloseButton => new AsyncCommand(async () => { await PopupService.PopAsync<DecisionAlertViewModel>(false, true); });
    /// <summary>
    /// Starts as null with the nullability warning suppressed, so it must be assigned before
    /// anything awaits it.
    /// </summary>
    public TaskCompletionSource<object?> AwaitResult { get; set; } = null!;
}
