// Stand-in for the Mopups package (not served here): only the members this project calls.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Mopups.Interfaces;
using Mopups.Services;

namespace Mopups.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>Makes the popup stack available as IPopupNavigation.</summary>
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton(MopupService.Instance);
        return builder;
    }
}
