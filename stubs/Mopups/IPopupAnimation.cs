// Stand-in for the Mopups package (not served here): only the members this project calls.
namespace Mopups.Interfaces;

/// <summary>How a popup page enters and leaves; set on PopupPage.Animation.</summary>
public interface IPopupAnimation
{
}
