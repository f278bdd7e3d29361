/*
 * Hosts the MAUI app as Android's launcher activity and passes lifecycle and touch events on to an
 * optional scanner and to the inactivity service. OnCreate resolves the inactivity service once.
 * OnResume and OnPause notify both of them about foreground and background changes, OnDestroy
 * notifies only the scanner, and each user interaction is reported as activity. Every call is
 * null-conditional, so a missing scanner or service is skipped.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AsyncAwaitBestPractices;
using InStoreApp;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Platforms.Android.Scanner.Honeywell;
using InStoreApp.Services.Inactivity;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;

namespace InStoreApp.Platforms.Android;

/// <summary>
/// The listed configuration changes are handled in place instead of recreating the activity, so
/// rotating the device does not run OnCreate again.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation |
            ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    public IScannerImplementation? Scanner { get; set; }
    public IInactivityService? InactivityService { get; private set; }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Lokale Variable, damit der Compiler sicher ist, dass er nicht null ist
        var platformApp = IPlatformApplication.Current;

        this.InactivityService = platformApp?
            .Services
            .GetRequiredService<IInactivityService>();
    }

    protected override void OnResume()
    {
        base.OnResume();
        Scanner?.OnResume();

        // The task is not awaited, so the lifecycle callback returns without waiting for the
        // service.
        InactivityService?.OnGoToForeground().SafeFireAndForget();

    }

    protected override void OnPause()
    {
        base.OnPause();
        Scanner?.OnPause();

        InactivityService?.OnGoToBackground().SafeFireAndForget();

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Scanner?.OnDestroy();
    }

    public override void OnUserInteraction()
    {
        base.OnUserInteraction();

        InactivityService?.OnActivity();
    }
}
