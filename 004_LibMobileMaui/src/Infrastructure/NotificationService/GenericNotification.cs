/*
 * Describes an alert notification with default error texts that, when handled, shows itself
 * through an INotificationService and then runs an optional async callback if the user accepts.
 */
using System.Threading.Tasks;

namespace LibMobileMaui.Infrastructure.NotificationService;

public class GenericNotification : INotification
{
    public Func<Task>? AcceptAction { get; set; }
    public string? CancelMessage { get; set; }
    public string Title { get; set; } = "Error";

    public string Message { get; set; } = "If the problem persists, contact customer service for help";

    public string AcceptMessage { get; set; } = "Ok";

    public bool Handled { get; set; } = false;
    public bool RemoveWhenHandled { get; set; } = true;
    public async Task Handle(INotificationService notificationService)
    {
        Handled = true;

        bool result;

        // With no cancel text, a one-button alert is shown and counts as accepted once dismissed,
        // so AcceptAction runs after it closes.
        if (string.IsNullOrEmpty(CancelMessage))
        {
            await notificationService.DisplayAlert(Title, Message, AcceptMessage);
            result = true;
        }
        else
        {
            result = await notificationService.DisplayAlert(Title, Message, AcceptMessage, CancelMessage);
        }

        if (result && AcceptAction != null)
        {
            await AcceptAction.Invoke();
        }
    }
}
