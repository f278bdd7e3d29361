// Stand-in for the CommunityToolkit.Maui package (not served here): only the members this project calls.
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>Nothing to set up: the stand-in's parts need no services or handlers.</summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
