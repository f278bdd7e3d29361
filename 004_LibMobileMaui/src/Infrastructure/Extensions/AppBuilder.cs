#if ANDROID
using Android.App;
#endif
using AsyncAwaitBestPractices;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.Alerts.DecisionAlert;
using LibMobileMaui.Controls.Alerts.InformationAlert;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using LibMobileMaui.Infrastructure.AppSettings;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.DeviceService;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.NotificationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.Telemetry;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.LifecycleEvents;
using Mopups.Hosting;
using IAppService = LibMobileMaui.Infrastructure.AppService.IAppService;

namespace LibMobileMaui.Infrastructure.Extensions;

/// <summary>
/// Extension entry points that register the library's services, popups, fonts, handlers and
/// lifecycle hooks on a MauiAppBuilder.
/// </summary>
public static class AppBuilder
{
    /// <summary>
    /// The root page factory is awaited synchronously when the window is created, so it must not
    /// need the UI thread to finish.
    /// </summary>
    public static MauiAppBuilder OnAppStart(this MauiAppBuilder builder,
        Func<IServiceProvider, Task<Page>> onAppStart)
    {
        // The window creator is registered as a singleton, so each window it creates wraps the
        // factory's page in a LibMobileMauiNavigationPage.
        builder.Services.AddSingleton<IWindowCreator>(new AppWindowCreator(onAppStart));

        return SetupLibMobileMaui(builder);
    }

    /// <summary>
    /// Synchronous variant; both overloads run the same setup, so call only one of them per
    /// builder.
    /// </summary>
    public static MauiAppBuilder OnAppStart(this MauiAppBuilder builder, Func<IServiceProvider, Page> onAppStart)
    {
        builder.Services.AddSingleton<IWindowCreator>(new AppWindowCreator(onAppStart));

        return SetupLibMobileMaui(builder);
    }

    /// <summary>
    /// The connection string is read from IAppSettings inside the logger configuration callback, so
    /// IAppSettings must be registered before the logger is first built.
    /// </summary>
    public static MauiAppBuilder AddApplicationInsights(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton<ITelemetryInitializer, MauiAppTelemetryInitializer>();

        builder.Logging.AddApplicationInsights(config =>
        {
            // Resolved from the running app rather than the builder, because the service provider
            // only exists once the logger is configured.
            var serviceProvider = IPlatformApplication.Current.Services;
            var settings = serviceProvider.GetRequiredService<IAppSettings>();
            config.ConnectionString = settings[AppSettingsKeys.AppInsightsConnectionString];

            var initializers = serviceProvider.GetServices<ITelemetryInitializer>();
            foreach (var initializer in initializers)
            {
                // Skips initializers that are already present, so running the callback again adds
                // no duplicates.
                if (!config.TelemetryInitializers.Contains(initializer))
                {
                    config.TelemetryInitializers.Add(initializer);
                }
            }
        }, options =>
        {
            options.IncludeScopes = true;
        });

        return builder;
    }

    /// <summary>
    /// Registers the library's core services as singletons and the built-in popups through
    /// RegisterPopup.
    /// </summary>
    private static MauiAppBuilder SetupLibMobileMaui(MauiAppBuilder builder)
    {
        builder.Services.AddSingleton<INavigationService, NavigationService.NavigationService>();
        builder.Services.AddSingleton<IAppStorage, AppStorage.AppStorage>();
        builder.Services.AddSingleton<IAppSecureStorage, AppSecureStorage.AppSecureStorage>();
        builder.Services.AddSingleton<IAppService, AppService.AppService>();
        builder.Services.AddSingleton<IDeviceService, DeviceService.DeviceService>();
        builder.Services.AddSingleton<IPopupService, PopupService.PopupService>();
        builder.Services.AddSingleton<INotificationService, NotificationService.NotificationService>();
        // TryAdd keeps an ILibConfig the app registered earlier and only falls back to
        // DefaultLibConfig.
        builder.Services.TryAddSingleton<ILibConfig, DefaultLibConfig>();

        builder.Services.RegisterPopup<InformationAlert, InformationAlertViewModel>();
        builder.Services.RegisterPopup<DecisionAlert, DecisionAlertViewModel>();
        builder.Services.RegisterPopup<ActionsBottomSheet, ActionsBottomSheetViewModel>();
        builder.Services.RegisterPopup<CollectionBottomSheetPopup, CollectionBottomSheetViewModel>();
        builder.Services.RegisterPopup<ButtonsBottomSheet, ButtonsBottomSheetViewModel>();
        builder.Services.RegisterPopup<InputBottomSheet, InputBottomSheetViewModel>();
        builder.Services.RegisterPopup<RadioBottomSheet, RadioBottomSheetViewModel>();
        builder.Services.RegisterPopup<CheckBoxBottomSheet, CheckBoxBottomSheetViewModel>();

        return builder
            .ConfigureFonts(fonts =>
            {
                // The alias names are what XAML FontFamily values must use.
                fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialIconsRegular");
                fonts.AddFont("MaterialIcons-Filled.ttf", "MaterialIconsFilled");
            })
            .ConfigureLifecycleEvents(events =>
            {
#if ANDROID
                // On Android activity
                var appService = IPlatformApplication.Current!.Services.GetRequiredService<IAppService>();
                // IsInBackground follows the Android activity: it is true after OnPause and false
                // after OnResume.
                events.AddAndroid(android => android
                    .OnPause(_ => appService.IsInBackground = true)
                    .OnResume(_ => appService.IsInBackground = false)
                );
#endif
            })
            .ConfigureMauiHandlers(handlers =>
            {
#if ANDROID
                handlers.AddHandler<NoUnderlineEntry, NoUnderlineEntryHandler>();
                handlers.AddHandler<NoSelectViewCell, NoSelectViewCellHandler>();
#endif
            })
            .ConfigureMopups();
    }

    /// <summary>
    /// Holds exactly one factory, whichever constructor was used; the async one wins if both are
    /// set.
    /// </summary>
    private class AppWindowCreator : IWindowCreator
    {
        private readonly Func<IServiceProvider, Task<Page>> _onAppStartAsync;
        private readonly Func<IServiceProvider, Page> _onAppStart;

        internal AppWindowCreator(Func<IServiceProvider, Task<Page>> onAppStart) => _onAppStartAsync = onAppStart;

        internal AppWindowCreator(Func<IServiceProvider, Page> onAppStart) => _onAppStart = onAppStart;

        public Window CreateWindow(Microsoft.Maui.Controls.Application app, IActivationState activationState)
        {
            // Blocks on the async factory's result; with neither factory set, creating a window
            // throws.
            return _onAppStartAsync != null
                ? new Window(new LibMobileMauiNavigationPage(_onAppStartAsync.Invoke(activationState.Context.Services)
                    .GetAwaiter().GetResult()))
                : _onAppStart != null
                    ? new Window(
                        new LibMobileMauiNavigationPage(_onAppStart.Invoke(activationState.Context.Services)))
                    : throw new InvalidOperationException();
        }
    }
}
