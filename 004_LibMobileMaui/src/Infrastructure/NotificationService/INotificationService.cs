namespace LibMobileMaui.Infrastructure.NotificationService;

/// <summary>
/// Shows notifications to the user as alerts on the current page.
/// </summary>
public interface INotificationService
{
    Task DisplayAlert(string title, string message, string cancel);

    Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

    void Add(INotification notification);
}
