using CommunityToolkit.Mvvm.Messaging.Messages;

namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Sent by the popup service with true while the loading indicator is shown, when the back button
/// is blocked, and false when it is hidden.
/// </summary>
public class BackButtonEnabledEvent : ValueChangedMessage<bool>
{
    public BackButtonEnabledEvent(bool value) : base(value)
    {
    }
}
