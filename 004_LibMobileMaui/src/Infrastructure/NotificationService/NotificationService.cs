/*
 * Shows alerts, action sheets and prompts by passing each call to the page currently shown in the
 * app's first window, and runs added notifications through itself without waiting for them.
 */
using AsyncAwaitBestPractices;
using LibMobileMaui.Infrastructure.Extensions;

namespace LibMobileMaui.Infrastructure.NotificationService;

public class NotificationService : INotificationService
{
    /// <summary>
    /// Looked up again on every call, so each dialog goes to whatever page is current at that
    /// moment; with no page in the first window an exception is thrown instead.
    /// </summary>
    private static Page _page => Application.Current.Windows[0].Page?.GetCurrentPage() ?? throw new Exception("No main page found.");

    public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons) =>
        _page.DisplayActionSheet(title, cancel, destruction, buttons);

    public Task<string> DisplayActionSheet(string title, string cancel, string destruction, FlowDirection flowDirection, params string[] buttons) =>
        _page.DisplayActionSheet(title, cancel, destruction, flowDirection, buttons);

    public Task DisplayAlert(string title, string message, string cancel) =>
        _page.DisplayAlert(title, message, cancel);

    public Task DisplayAlert(string title, string message, string cancel, FlowDirection flowDirection) =>
        _page.DisplayAlert(title, message, cancel, flowDirection);

    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) =>
        _page.DisplayAlert(title, message, accept, cancel);

    public Task<bool> DisplayAlert(string title, string message, string accept, string cancel, FlowDirection flowDirection) =>
        _page.DisplayAlert(title, message, accept, cancel, flowDirection);

    /// <summary>
    /// A maxLength of -1 leaves the entry without a length limit; the other defaults pass straight
    /// through to the page.
    /// </summary>
    public Task<string> DisplayPrompt(string title, string message, string accept, string cancel, string placeholder = null,
        int maxLength = -1, Keyboard keyboard = null, string initialValue = "") =>
        _page.DisplayPromptAsync(title, message, accept, cancel, placeholder, maxLength, keyboard, initialValue);

    /// <summary>
    /// Marks the notification handled, then starts Handle with this service as its display without
    /// awaiting it, so Add returns before the alert closes and failures go to SafeFireAndForget
    /// rather than to the caller.
    /// </summary>
    public void Add(INotification notification)
    {
        notification.Handled = true;
        notification.Handle(this).SafeFireAndForget();
    }
}
