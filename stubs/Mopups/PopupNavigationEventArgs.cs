// Stand-in for the Mopups package (not served here): only the members this project calls.
using Mopups.Pages;

namespace Mopups.Events;

public class PopupNavigationEventArgs : EventArgs
{
    public PopupNavigationEventArgs(PopupPage page)
    {
        Page = page;
    }

    public PopupPage Page { get; }
}
