/*
 * Message type whose value is always false at construction.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace LibMobileMaui.Controls;

public class NoUnderlineEntryUnfocusMessage : ValueChangedMessage<bool>
{
    public NoUnderlineEntryUnfocusMessage() : base(false)
    {
    }
}
