// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
namespace CommunityToolkit.Maui.Core;

/// <summary>Colour of the status bar's text and icons.</summary>
public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}
