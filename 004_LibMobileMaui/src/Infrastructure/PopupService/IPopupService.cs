using LibMobileMaui.Controls.Alerts.DecisionAlert;
using Mopups.Pages;

namespace LibMobileMaui.Infrastructure.PopupService;

/// <summary>
/// Shows popups, bottom sheets, alerts and the loading indicator above the current page.
/// </summary>
public interface IPopupService
{
    /// <summary>
    /// The popups shown, oldest first.
    /// </summary>
    IReadOnlyList<PopupPage> PopupStack { get; }

    /// <summary>
    /// Shows the popup registered for the view model and gives back its answer (see IAwaitablePopup).
    /// </summary>
    Task<object> PushAsync<TViewModel>(Action<TViewModel>? setModel = null, bool animate = true);

    Task PushAsync(PopupPage page, bool animate = true);

    Task PopAsync(bool animate = true);

    /// <summary>
    /// Closes the popup of this view model type, answering its caller with data.
    /// </summary>
    Task PopAsync<TViewModel>(object? data = null, bool animate = true);

    Task PopAllAsync(bool animate = true);

    Task RemovePageAsync(PopupPage page, bool animate = true);

    Task LoadingIndicator(bool show);

    Task LoadingIndicator(Task action, int delayTime = 150);

    Task LoadingIndicator(Func<Task> action, int delayTime = 150);

    Task<TResult> LoadingIndicator<TResult>(Task<TResult> task, int delayTime = 150);

    Task DisplayInformationPopup(string title, string message, string buttonText, bool closeByClickinOnBackground = true,
        string? footer = null, bool isCloseButtonVisible = true);

    Task<bool?> DisplayDecisionPopup(string title, string message, string acceptText, string cancelText,
        List<InfoRow>? infos = null, bool closeByClickinOnBackground = true, string? footer = null,
        bool isCloseButtonVisible = true, bool isDangerWarningPopup = false);

    Task DisplayInformationAlertsIfPresentInStack();

    bool IsBottomSheetVisible();
}
