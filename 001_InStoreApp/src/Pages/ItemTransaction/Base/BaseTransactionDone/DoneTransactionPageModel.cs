/*
 * Shows a completion screen and returns to the navigation root on its own five seconds after each
 * appearance, unless the page disappears or appears again first. GoBack clears the stored reason
 * and action code before navigating to root.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

public class DoneTransactionPageModel(ItemTransactionPageDependencies dependencies) : IPageLifecycleAware
{
    protected readonly INavigationService NavigationService = dependencies.NavigationService;
    protected readonly IAppState AppState = dependencies.AppState;
    private CancellationTokenSource? _goBackCts;

    public void OnAppearing()
    {
        _goBackCts?.Cancel();
        _goBackCts = new CancellationTokenSource();
        GoBackWithDelay().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
        _goBackCts?.Cancel();
    }

    public virtual string Title
    {
        get { return LanguageService.Instance["Cart"]; }
    }

    public virtual string CompletionText
    {
        get { return LanguageService.Instance["Completed_Generic"]; }
    }

    public async Task GoBackWithDelay()
    {
        // The source is captured before the delay, so a later OnAppearing or OnDisappearing
        // cancels exactly this run. The delay itself still runs out; only the navigation after it
        // is skipped.
        var cts = _goBackCts;
        await Task.Delay(5000);
        if (cts?.IsCancellationRequested == true)
            return;
        await GoBack.ExecuteAsync();
    }

    public AsyncCommand GoBack
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                AppState.PreviousReasonAndActionCode?.Reset(null);
                await NavigationService.GoBackToRoot(true);
            });
        }
    }
}
