using CommunityToolkit.Mvvm.Messaging.Messages;

namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Sent by the popup service with false while the loading indicator is shown and true when it is
/// hidden.
/// </summary>
public class BackButtonEnabledEvent : ValueChangedMessage<bool>
{
    public BackButtonEnabledEvent(bool value) : base(value)
    {
    }
}
