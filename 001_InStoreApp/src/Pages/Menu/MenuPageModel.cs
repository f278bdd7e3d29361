/*
 * Backs the flyout side menu. ToggleMenuCommand opens or closes the flyout when the first window's
 * page is a FlyoutPage, and LogoutCommand asks for confirmation, logs out under a loading
 * indicator and then returns to the login page.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Pages.Login;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Menu;

/// <summary>
/// The side menu of the flyout page: it closes itself and logs the user out.
/// </summary>
public class MenuPageModel(
    IAuthenticationService authenticationService,
    INavigationService navigationService,
    IPopupService popupService) : ObservableObject
{
    private readonly IAuthenticationService _authenticationService = authenticationService;
    private readonly INavigationService _navigationService = navigationService;
    private readonly IPopupService _popupService = popupService;

    public ICommand ToggleMenuCommand => new Command(() =>
    {
        // Does nothing when there is no current application or the first window's page is not a
        // FlyoutPage.
        if (Application.Current?.Windows[0].Page is FlyoutPage flyoutPage)
        {
            flyoutPage.IsPresented = !flyoutPage.IsPresented;
        }
    });

    public ICommand LogoutCommand => new AsyncCommand(async () =>
    {
        var logout = await _popupService.DisplayDecisionPopup(LanguageService.Instance["LogOut"], LanguageService.Instance["LogOutQuestion"],
            LanguageService.Instance["Yes"], LanguageService.Instance["No"]);
        // The popup result is a nullable bool; No and null both cancel the logout.
        if (logout != true)
            return;

        var logoutResult = false;
        await _popupService.LoadingIndicator(async () =>
        {
            logoutResult = await _authenticationService.LogOut();
        });

        // Navigates only if LogOut reported success and the service no longer sees a logged-in
        // user; otherwise the menu stays.
        if (logoutResult && !await _authenticationService.IsUserLoggedIn())
        {
            _navigationService.SetRootPage<LoginPageModel>();
        }
    });
}
