using CommunityToolkit.Mvvm.Messaging.Messages;

namespace LibMobileMaui.Controls.Tabs;

/// <summary>
/// Sent by TabsViewModel.GoToTab; every TabViewSwitcher in a window switches to the tab of the page model.
/// </summary>
public class SelectTabEvent : ValueChangedMessage<SelectTabEventArgs>
{
    public SelectTabEvent(SelectTabEventArgs value) : base(value)
    {
    }
}
