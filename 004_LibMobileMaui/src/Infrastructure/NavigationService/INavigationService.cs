/*
 * Navigation contract whose destinations are named by view model type rather than by page. Every
 * navigation call is asynchronous except the two root setters, which return void.
 */
namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Page navigation by view model type: each call resolves the view registered for the view model.
/// </summary>
public interface INavigationService
{
    /// <summary>
    /// The optional setModel callback receives a TViewModel, so a caller can configure it. The
    /// flags are defaults the caller may override per call.
    /// </summary>
    Task NavigateTo<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true, bool pushToRoot = false,
        bool preserveBackStack = false, bool isRootPage = false, bool showError = false);

    Task PushModal<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true);

    Task PopModal(bool animated = true);

    Task GoBack(bool animated = true);

    Task GoBack<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true);

    Task GoBackToRoot(bool animated = true, bool overrideTransition = false, bool preserveBackstack = false);

    Task Replace<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true);

    Task ReplaceOrNavigateTo<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true);

    void SetRootPage<TViewModel>();

    /// <summary>
    /// Takes two view model types, one for the flyout pane and one for the detail content.
    /// </summary>
    void SetRootFlyoutPage<TFlyoutViewModel, TDetailViewModel>();
}
