/*
 * Logs the user out after a configured number of idle minutes, both while the app runs and across
 * time spent in the background. Init reads the timeout, starts the idle timer and subscribes to
 * its Elapsed event, and OnActivity restarts the countdown. Going to the background saves the last
 * active time in secure storage, and coming back compares that time with the timeout. On timeout,
 * the service stops under a semaphore, then logs out on the main thread and makes the login page
 * the root.
 */
using System.Globalization;
using AsyncAwaitBestPractices;
using InStoreApp.Infrastructure.Providers;
using InStoreApp.Infrastructure.SecureStorage;
using InStoreApp.Infrastructure.State;
using InStoreApp.Infrastructure.Timer;
using InStoreApp.Pages.Login;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Configuration;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.DependencyInjection;
using Mopups.Interfaces;
using Timer = System.Timers.Timer;

namespace InStoreApp.Services.Inactivity;

public sealed class InactivityService : IInactivityService, IDisposable
{
    private readonly IIdleTimer idleTimer;
    private readonly INavigationService navigationService;
    private readonly IPopupService popupService;
    private readonly IAppSecureStorage secureStorage;
    private readonly TimeProvider timeProvider;
    private readonly IMainThreadProvider mainThreadProvider;
    private readonly IServiceScopeFactory serviceScopeFactory;
    private readonly IAppState appState;

    private bool _isInitialized;
    private readonly SemaphoreSlim _semaphore;
    /// <summary>
    /// Timeout in minutes; zero keeps the service inactive.
    /// </summary>
    private int _inactivityTimeout;

    public InactivityService(
        IIdleTimer timer,
        INavigationService navigationService,
        IPopupService popupService,
        IAppSecureStorage secureStorage,
        TimeProvider timeProvider,
        IMainThreadProvider mainThreadProvider,
        IServiceScopeFactory serviceScopeFactory,
        IAppState appState)
    {
        idleTimer = timer;
        this.navigationService = navigationService;
        this.popupService = popupService;
        this.secureStorage = secureStorage;
        this.timeProvider = timeProvider;
        this.mainThreadProvider = mainThreadProvider;
        this.serviceScopeFactory = serviceScopeFactory;
        this.appState = appState;

        _semaphore = new(1, 1);
    }

    public void Init()
    {
        // A null configuration or options list, or a missing or unconvertible key, gives 0, and
        // then Init returns without starting the timer.
        _inactivityTimeout = appState.Configuration?.State?.Options?.GetValueByKey<int>(InStoreBackend.Contracts.Configuration.ConfigKeys.InactivityTimeoutMinutes) ?? 0;
        if (_isInitialized || _inactivityTimeout == 0)
        {
            return;
        }

        idleTimer.Init(_inactivityTimeout);
        idleTimer.Reset();
        idleTimer.Elapsed += IdleTimer_Elapsed;
        _isInitialized = true;

        // Runs the foreground check at once, so a last-activity time saved earlier is evaluated
        // and a stale one triggers logout.
        OnGoToForeground().SafeFireAndForget();
    }

    private void IdleTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        OnTimeout().SafeFireAndForget();
    }

    public void Stop()
    {
        if (!_isInitialized)
        {
            return;
        }

        idleTimer.Stop();
        idleTimer.Elapsed -= IdleTimer_Elapsed;
        _isInitialized = false;
    }

    public async Task OnGoToBackground()
    {
        if (!_isInitialized)
        {
            return;
        }

        await secureStorage.Set(AppSecureStorageKeys.LastActivityTime, timeProvider.GetUtcNow().ToString("o", CultureInfo.InvariantCulture));
        idleTimer.Stop();
    }

    public async Task OnGoToForeground()
    {
        // When the service is not running or no time is stored, any stored value is cleared so an
        // old timestamp is not checked later.
        if (!_isInitialized || await secureStorage.Get(AppSecureStorageKeys.LastActivityTime) is not { } lastActivityAt)
        {
            secureStorage.Remove(AppSecureStorageKeys.LastActivityTime);
            return;
        }

        // Example with a 15-minute timeout and a stored 10:00 UTC: returning at 10:16 logs out,
        // while returning at 10:14 restarts the timer. An unparsable value also logs out.
        if (!DateTimeOffset.TryParse(lastActivityAt, CultureInfo.InvariantCulture, out var lastActivity) ||
            lastActivity.ToUniversalTime() + TimeSpan.FromMinutes(_inactivityTimeout) < timeProvider.GetUtcNow())
        {
            await OnTimeout();
            secureStorage.Remove(AppSecureStorageKeys.LastActivityTime);
            return;
        }

        idleTimer.Start();
    }

    public void OnActivity()
    {
        idleTimer.Reset();
    }

    private async Task OnTimeout()
    {
        // The semaphore and the _isInitialized check make simultaneous timeout triggers log out
        // once, because the first caller's Stop clears the flag.
        await _semaphore.WaitAsync();

        try
        {
            if (_isInitialized)
            {
                Stop();
                await mainThreadProvider.InvokeOnMainThreadAsync(LogOutAndNavigateToLogin);
            }
        }
        finally
        {
            _semaphore.Release();
        }
    }

    private async Task LogOutAndNavigateToLogin()
    {
        using var scope = serviceScopeFactory.CreateScope();
        var authenticationService = scope.ServiceProvider.GetRequiredService<IAuthenticationService>();
        await popupService.LoadingIndicator(true);
        var logoutResult = await authenticationService.LogOut();
        await popupService.LoadingIndicator(false);

        if (!logoutResult)
        {
            // A failed logout re-runs Init, which restarts the timer if a timeout is still
            // configured.
            Init();
            return;
        }

        navigationService.SetRootPage<LoginPageModel>();
        await popupService.PopAllAsync();
    }

    public void Dispose()
    {
        _semaphore.Dispose();
    }
}
