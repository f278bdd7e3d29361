using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Pages.Transaction.ItemTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.Transaction.Base.BaseTransactionDone;

/// <summary>
/// Completion screen: clears the cart on appearing and returns to the root after five seconds, unless
/// it has disappeared by then.
/// </summary>
public class DoneTransactionPageModel(TransactionPageDependencies dependencies) : IPageLifecycleAware
{
    protected readonly INavigationService NavigationService = dependencies.NavigationService;
    protected readonly IAppState AppState = dependencies.AppState;

    private CancellationTokenSource? _goBackDelay;

    public CartModel? Cart => AppState.Cart.State;

    public void OnAppearing()
    {
        // Fire-and-forget so appearing is not blocked by the delay; exceptions are swallowed by
        // SafeFireAndForget, the cancelled delay's among them.
        _goBackDelay = new CancellationTokenSource();
        GoBackWithDelay(_goBackDelay.Token).SafeFireAndForget();
    }

    public void OnDisappearing()
    {
        _goBackDelay?.Cancel();
    }
    
    public virtual string Title => LanguageService.Instance["Cart"];
    
    public virtual string CompletionText => LanguageService.Instance["Completed_Generic"];

    public async Task GoBackWithDelay(CancellationToken cancellationToken = default)
    {
        // The cart is reset before the delay, so Cart returns the reset state while this screen is
        // shown.
        AppState.Cart.Reset();
        await Task.Delay(InstoreConstants.DelayAfterCartFinish, cancellationToken);
        
        await GoBack.ExecuteAsync();
    }

    public AsyncCommand GoBack => new(async () =>
    {
        // The remembered reason and action codes are cleared so the next transaction starts
        // without them.
        AppState.PreviousReasonAndActionCode?.Reset();
        await NavigationService.GoBackToRoot();
    });
}
