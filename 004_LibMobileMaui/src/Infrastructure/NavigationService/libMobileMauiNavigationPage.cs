/*
 * Navigation page that calls Destroy on pages as they leave it: a popped page, the pages removed
 * by a pop to root, any modal popped anywhere in the application, and every page still on its
 * stack when the navigation page itself is finalized. It also blocks the back button while the
 * last BackButtonEnabledEvent it received had Value true.
 */
using CommunityToolkit.Mvvm.Messaging;
using LibMobileMaui.Infrastructure.Extensions;

namespace LibMobileMaui.Infrastructure.NavigationService;

public class LibMobileMauiNavigationPage : NavigationPage
{
    private bool _isBackBlocked;
    /// <summary>
    /// The exact delegate added to Application.ModalPopped is kept so the finalizer can remove that
    /// same delegate.
    /// </summary>
    private readonly EventHandler<ModalPoppedEventArgs> _modalPopped;

    public LibMobileMauiNavigationPage(Page rootPage) : base(rootPage)
    {
        WeakReferenceMessenger.Default.Register<object, BackButtonEnabledEvent>(this,
            (_, message) => _isBackBlocked = message.Value);

        _modalPopped = WeakModalPopped(this);
        Application.Current!.ModalPopped += _modalPopped;
        Popped += OnPopped;
        PoppedToRoot += OnPoppedToRoot;
    }

    ~LibMobileMauiNavigationPage()
    {
        WeakReferenceMessenger.Default.Unregister<BackButtonEnabledEvent>(this);
        if (Application.Current is { } application)
            application.ModalPopped -= _modalPopped;
        Popped -= OnPopped;
        PoppedToRoot -= OnPoppedToRoot;

        // The finalizer runs on the collector's thread, so the pages are torn down on the main
        // thread.
        var pages = Navigation.NavigationStack.Reverse().ToList();
        MainThread.BeginInvokeOnMainThread(() =>
        {
            foreach (var page in pages)
                page.Destroy();
        });
    }

    private void OnPoppedToRoot(object? sender, NavigationEventArgs e)
    {
        // Only PoppedToRootEventArgs carries the popped pages; other event args leave nothing to
        // destroy.
        if (e is PoppedToRootEventArgs args)
            foreach (var page in args.PoppedPages.Reverse())
                page.Destroy();
    }

    private static EventHandler<ModalPoppedEventArgs> WeakModalPopped(LibMobileMauiNavigationPage page)
    {
        // The application keeps this handler subscribed, so the handler holds only a weak
        // reference to the page. Once the page is collected, the next modal pop unsubscribes the
        // handler.
        var weak = new WeakReference<LibMobileMauiNavigationPage>(page);
        EventHandler<ModalPoppedEventArgs>? handler = null;
        handler = (s, e) =>
        {
            if (weak.TryGetTarget(out var target))
                target.OnModalPopped(s, e);
            else
                Application.Current!.ModalPopped -= handler;
        };
        return handler;
    }

    private void OnPopped(object? sender, NavigationEventArgs e)
    {
        e.Page.Destroy();
    }

    private void OnModalPopped(object? sender, ModalPoppedEventArgs e)
    {
        e.Modal.Destroy();
    }

    protected override bool OnBackButtonPressed()
    {
        // While back is blocked, the base handler is not called, so nothing is popped.
        return !_isBackBlocked && base.OnBackButtonPressed();
    }
}
