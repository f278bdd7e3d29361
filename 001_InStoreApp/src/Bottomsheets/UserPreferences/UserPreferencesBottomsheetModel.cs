/*
 * Backs a bottom sheet that shows the signed-in user's initials, name, cashier number and the app
 * version, and offers two actions. Preferences opens the preferences page and then closes the
 * sheet. Logout asks for confirmation, closes every popup, runs the logout behind a loading
 * indicator, and makes the login page the root only when logout succeeded and no user is still
 * signed in. The user fields read shared app state each time they are accessed and give an empty
 * string when there is no user state.
 */
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Login;
using InStoreApp.Pages.Preferences;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Language;
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using Mopups.Interfaces;
using LibMobileMaui.Infrastructure.Configuration;

namespace InStoreApp.Bottomsheets.UserPreferences;

public class UserPreferencesBottomsheetModel : BottomSheetPopupViewModel
{
    #region private members

    private IAppState _appState;
    private IAuthenticationService _authenticationService;
    private INavigationService _navigationService;
    private readonly IPopupService _popupService;

    #endregion

    #region constructor

    public UserPreferencesBottomsheetModel(IAppState appState,
        IAuthenticationService authenticationService,
        IPopupService popupService,
        INavigationService navigationService, ILibConfig libConfig) : base(popupService, libConfig)
    {
        _appState = appState;
        _authenticationService = authenticationService;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    #endregion

    #region public properties
    
    public string Initials => _appState.User.State?.Initials ?? "";
    public string FullName => _appState.User.State?.DisplayName ?? "";
    public string CashierNumber => _appState.User.State?.CashierNumber ?? "";
    public string AppVersion => LanguageService.Instance["Version"] + ": " + AppInfo.Current.VersionString;

    #endregion
    
    #region commands

    /// <summary>
    /// A new AsyncCommand is built every time this property is read, and the same holds for
    /// LogoutCommand.
    /// </summary>
    public ICommand PreferencesCommand => new AsyncCommand(async () =>
    {
        await _navigationService.NavigateTo<PreferencesPageModel>();
        await _popupService.PopAsync();
    });

    public ICommand LogoutCommand => new AsyncCommand(async () =>
    {
        var logout = await _popupService.DisplayDecisionPopup(LanguageService.Instance["LogOut"], LanguageService.Instance["LogOutQuestion"],
            LanguageService.Instance["Yes"], LanguageService.Instance["No"]);
        // Only an explicit true goes on, so a false or null answer from the decision popup cancels
        // the logout.
        if (logout != true)
            return;
        
        
        await _popupService.PopAllAsync();
        // This is assigned inside the lambda because the result is read only after
        // LoadingIndicator has finished.
        var logoutResult = false;
        await _popupService.LoadingIndicator(async () =>
        {
            logoutResult = await _authenticationService.LogOut();
        });
        // Both checks must pass. If either fails, the current page stays in place and nothing is
        // shown to the user here.
        if (logoutResult && !await _authenticationService.IsUserLoggedIn())
        {
            _navigationService.SetRootPage<LoginPageModel>();
        }
    });

    #endregion
}
