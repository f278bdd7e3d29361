/*
 * Drives page navigation for view models. Each call gets the view registered for a view model type
 * from ContainerExtensions.ResolveView, which also receives the optional setModel callback. It
 * then pushes, pops, inserts or removes pages on the navigation reached from the first window's
 * main page. The Navigation property is looked up again on every access, so after a modal pop or a
 * root change each step works on whatever is current. NavigateTo combines these steps, closing
 * modals and optionally returning to an existing page first. SetRootPage and SetRootFlyoutPage
 * replace the window's page with a new LibMobileMauiNavigationPage.
 */
using LibMobileMaui.Controls;
using LibMobileMaui.Infrastructure.Extensions;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Infrastructure.NavigationService;

public class NavigationService : INavigationService
{
    /// <summary>
    /// Used only by NavigateTo, to show a failure when showError is set.
    /// </summary>
    private readonly IPopupService _popupService;

    public NavigationService(IPopupService popupService)
    {
        _popupService = popupService;
    }

    private static INavigation Navigation
    {
        get
        {
            // Throws when the application, the first window's page, the result of GetCurrentPage
            // or its NavigationProxy is null, so every member that reads it fails on a missing
            // navigation instead of doing nothing.
            return Application.Current?.Windows[0].Page?.GetCurrentPage()?.NavigationProxy
                ?? throw new Exception("No main navigation found.");
        }
    }

    public Task GoBack(bool animated = true)
    {
        // A stack of one holds only the root, which cannot be popped, so the call completes
        // without navigating.
        if (Navigation.NavigationStack.Count > 1)
            return Navigation.PopAsync(animated);
        
        return Task.CompletedTask;
    }

    public Task GoBack<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true)
    {
        if (Navigation.NavigationStack.Count <= 1)
            return Task.CompletedTask;
        
        // Takes the page under the top one, which is the page the pop will reveal: for a stack [A,
        // B, C], SkipLast gives [A, B] and TakeLast gives B.
        var bindingContext = Navigation.NavigationStack.SkipLast(1).TakeLast(1).FirstOrDefault()?.BindingContext;
        // Unless the caller asks for TabsViewModel or a subclass, a revealed tabs page hands over
        // the binding context of its active tab's view, so setModel reaches the view model of the
        // tab that will show.
        if (!typeof(TViewModel).IsSubclassOf(typeof(TabsViewModel)) && typeof(TViewModel) != typeof(TabsViewModel))
        {
            if (bindingContext is TabsViewModel tabsViewModel
                && tabsViewModel.ActiveTabButton?.View is { BindingContext: not null })
                bindingContext = tabsViewModel.ActiveTabButton.View.BindingContext;
        }
        
        // setModel runs before the pop, so the revealed view model already holds the new values
        // when its page appears; a context of another type is left alone, but the pop still
        // happens.
        if (bindingContext is TViewModel viewModel)
            setModel?.Invoke(viewModel);
        
        return Navigation.PopAsync(animated);
    }

    /// <summary>
    /// Open modals are closed first, so the root page is what shows. preserveBackstack keeps them
    /// open and takes the stack beneath them back to its root. overrideTransition replaces the
    /// transition with none, whatever animated says.
    /// </summary>
    public async Task GoBackToRoot(bool animated = true, bool overrideTransition = false, bool preserveBackstack = false)
    {
        var animate = animated && !overrideTransition;

        if (preserveBackstack)
        {
            var mainPage = Application.Current?.Windows[0].Page;
            // Uses the main page's own navigation, or a flyout's Detail, instead of the current
            // page's NavigationProxy, so open modals are not closed.
            var mainNavigation = (mainPage is FlyoutPage flyoutPage ? flyoutPage.Detail : mainPage)?.Navigation
                ?? throw new Exception("No main navigation found.");
            await mainNavigation.PopToRootAsync(animate);
            return;
        }

        // Navigation is read again on each pass, so stacked modals are closed one at a time from
        // the top until ModalStack is empty.
        while (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(animate);

        await Navigation.PopToRootAsync(animate);
    }

    public Task PushModal<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true)
    {
        if (ContainerExtensions.ResolveView<TViewModel>(setModel) is not Page page)
            throw new InvalidOperationException($"Registered view for '{typeof(TViewModel).FullName}' does not inherit from {nameof(Page)}");
        
        return Navigation.PushModalAsync(page, animated);
    }

    public Task PopModal(bool animated = true)
    {
        if (Navigation.ModalStack.Count != 0)
            return Navigation.PopModalAsync(animated);
        
        return Task.CompletedTask;
    }

    /// <summary>
    /// pushToRoot pops the stack to its root before the push, so the new page sits right above the
    /// root. preserveBackStack goes back to a page of this view model that is already on the stack,
    /// keeping the pages below it, instead of pushing a second one. isRootPage removes the pages
    /// between the stack's root and the new one, so back cannot reach them. showError shows a
    /// failure to navigate in an information popup instead of throwing it.
    /// </summary>
    public async Task NavigateTo<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true,
        bool pushToRoot = false, bool preserveBackStack = false, bool isRootPage = false, bool showError = false)
    {
        try
        {
            // When a page of this view model is found, setModel has already been applied to it and
            // the method ends without resolving a view. GoBackToExisting closes modals even when
            // it returns false.
            if (preserveBackStack && await GoBackToExisting(setModel, animated))
                return;

            if (ContainerExtensions.ResolveView<TViewModel>(setModel) is not Page page)
                throw new InvalidOperationException($"Registered view for '{typeof(TViewModel).FullName}' does not inherit from {nameof(Page)}");

            while (Navigation.ModalStack.Count > 0)
                await Navigation.PopModalAsync(animated);

            if (pushToRoot)
                await Navigation.PopToRootAsync(false);

            await Navigation.PushAsync(page, animated);

            if (isRootPage)
            {
                // Skip(1) keeps the root and TakeWhile stops at the new page: for [R, A, B, P] it
                // removes A and B, leaving [R, P]. ToList copies the pages first, because
                // RemovePage changes the stack being enumerated.
                foreach (var pageBelow in Navigation.NavigationStack.Skip(1).TakeWhile(p => p != page).ToList())
                    Navigation.RemovePage(pageBelow);
            }
        }
        catch (Exception exception) when (showError)
        {
            // The when filter means that without showError the exception reaches the caller
            // unchanged; with it, only its message is shown.
            await _popupService.DisplayInformationPopup(LocalizedResources.Error, exception.Message, LocalizedResources.Ok);
        }
    }

    /// <summary>
    /// Closes the modals, then pops the pages above the newest page bound to TViewModel, which gets
    /// setModel; false when no such page is on the stack.
    /// </summary>
    private async Task<bool> GoBackToExisting<TViewModel>(Action<TViewModel>? setModel, bool animated)
    {
        while (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(animated);

        // LastOrDefault picks the newest match: with [A, B, A2, C], where A and A2 are bound to
        // TViewModel, A2 is kept and only C is popped.
        var existing = Navigation.NavigationStack.LastOrDefault(p => p.BindingContext is TViewModel);
        if (existing?.BindingContext is not TViewModel viewModel)
            return false;

        setModel?.Invoke(viewModel);

        // Also stops at a single page, and reads the top again after every pop.
        while (Navigation.NavigationStack.Count > 1 && Navigation.NavigationStack[^1] != existing)
            await Navigation.PopAsync(animated);

        return true;
    }

    public Task Replace<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true)
    {
        if (ContainerExtensions.ResolveView<TViewModel>(setModel) is Page page)
        {
            // Inserting the new page under the current top and then popping the top reveals it:
            // [A, B] becomes [A, N, B] and then [A, N].
            var lastPage = Navigation.NavigationStack.LastOrDefault();
            if (lastPage != null)
                Navigation.InsertPageBefore(page, lastPage);
        }

        return Navigation.PopAsync(animated);
    }
    
    public void SetRootPage<TViewModel>()
    {
        var appMainPage = Application.Current!.Windows[0].Page;
        switch (appMainPage)
        {
            case null:
                break;
            case not null:
                // The current page's stack is popped to its root, without animation, before the
                // window's page is replaced.
                appMainPage.GetCurrentPage()?.Navigation?.PopToRootAsync(false);
                break;
        }
        
        if (ContainerExtensions.ResolveView<TViewModel>(null) is not Page pageView)
            throw new InvalidOperationException($"'{typeof(TViewModel).FullName}' Must be of type {nameof(Page)}");
        
        Application.Current.Windows[0].Page = new LibMobileMauiNavigationPage(pageView);
    }

    public void SetRootFlyoutPage<TFlyoutViewModel, TDetailViewModel>()
    {
        var appMainPage = Application.Current!.Windows[0].Page;
        switch (appMainPage)
        {
            case null:
                break;
            case not null:
                appMainPage.GetCurrentPage()?.Navigation?.PopToRootAsync(false);
                break;
        }

        if (ContainerExtensions.ResolveView<TFlyoutViewModel>(null) is not FlyoutPage flyout)
            throw new InvalidOperationException($"'{typeof(TFlyoutViewModel).FullName}' Must be of type {nameof(FlyoutPage)}");
        
        if (ContainerExtensions.ResolveView<TDetailViewModel>(null) is not Page detailView)
            throw new InvalidOperationException($"'{typeof(TDetailViewModel).FullName}' Must be of type {nameof(Page)}");

        // Only the detail gets a navigation stack. The flyout itself becomes the window's page,
        // which is the layout GoBackToRoot handles when preserveBackstack is set.
        flyout.Detail = new LibMobileMauiNavigationPage(detailView);
        Application.Current!.Windows[0].Page = flyout;
    }

    public async Task ReplaceOrNavigateTo<TViewModel>(Action<TViewModel>? setModel = null, bool animated = true)
    {
        var page = Navigation.NavigationStack.LastOrDefault();
        if (page != null)
        {
            // When the top page is already bound to TViewModel, only setModel runs. Otherwise
            // NavigateTo runs with its defaults, so failures throw.
            if (page.BindingContext is TViewModel viewModel)
            {
                setModel?.Invoke(viewModel);
                return;
            }
        }
        
        await NavigateTo<TViewModel>(setModel, animated);
    }
}
