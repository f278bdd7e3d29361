namespace LibMobileMaui.Infrastructure.NotificationService;

/// <summary>
/// Something to tell the user; Handle shows it through the notification service.
/// </summary>
public interface INotification
{
    bool Handled { get; set; }

    Task Handle(INotificationService notificationService);
}
