using CommunityToolkit.Mvvm.Messaging;
using LibMobileMaui.Infrastructure.Extensions;

namespace LibMobileMaui.Infrastructure.NavigationService;

/// <summary>
/// Destroys pages once they leave the stack and lets BackButtonEnabledEvent messages govern the
/// hardware back button.
/// </summary>
public class LibMobileMauiNavigationPage : NavigationPage
{
    private bool _canBack;

    public LibMobileMauiNavigationPage(Page rootPage) : base(rootPage)
    {
        WeakReferenceMessenger.Default.Register<object, BackButtonEnabledEvent>(this,
            (_, enabled) => _canBack = enabled.Value);

        // App-wide event: every popped modal is destroyed here, not only those opened from this
        // stack.
        Application.Current!.ModalPopped += OnModalPopped;
        Popped += OnPopped;
        PoppedToRoot += OnPoppedToRoot;
    }

    ~LibMobileMauiNavigationPage()
    {
        WeakReferenceMessenger.Default.Unregister<BackButtonEnabledEvent>(this);
        Application.Current!.ModalPopped -= OnModalPopped;
        Popped -= OnPopped;
        PoppedToRoot -= OnPoppedToRoot;

        foreach (var page in Navigation.NavigationStack.Reverse())
            page.Destroy();
    }

    private void OnPoppedToRoot(object? sender, NavigationEventArgs e)
    {
        foreach (var page in Navigation.NavigationStack.Reverse().SkipLast(1))
            page.Destroy();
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
        // While the last message carried true, base is skipped and false is returned, so nothing
        // is popped.
        return !_canBack && base.OnBackButtonPressed();
    }
}
