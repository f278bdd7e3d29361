using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Bottomsheets.ScanStore;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Authorization;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Login;

/// <summary>
/// The first page. E-mail login signs in, loads the user's profile and then lets the user choose
/// the store to work in; cashier login first scans the store's QR code (see CashierLoginPageModel).
/// </summary>
public class LoginPageModel(
    IAuthenticationService authenticationService,
    IAuthenticationOptionsFactory authenticationOptionsFactory,
    IAuthorizationService authorizationService,
    IPopupService popupService,
    IAppState appState) : ObservableObject
{
    private readonly IAuthenticationService _authenticationService = authenticationService;
    private readonly IAuthenticationOptionsFactory _authenticationOptionsFactory = authenticationOptionsFactory;
    private readonly IAuthorizationService _authorizationService = authorizationService;
    private readonly IPopupService _popupService = popupService;
    private readonly IAppState _appState = appState;

    public ICommand LogInWithCashierCommand => new AsyncCommand(async () =>
    {
        // The cashier page opens once a store's QR code is read; it can still switch to e-mail
        // login.
        await _popupService.PushAsync<ScanStoreBottomsheetModel>(model =>
        {
            model.LogInWithEntraCommand = LogInWithEmailCommand;
        });
    });

    public ICommand LogInWithEmailCommand => new AsyncCommand(async () =>
    {
        var isLoggedIn = false;
        await _popupService.LoadingIndicator(async () =>
        {
            // The profile (user, configuration and paused carts) is loaded only after a successful
            // login.
            isLoggedIn = await _authenticationService.Login(_authenticationOptionsFactory.Create(AuthenticationMethod.Email))
                         && await _authorizationService.GetUserProfile();
        });

        if (!isLoggedIn)
        {
            return;
        }

        // Choosing a store sets it as current and opens the main page.
        await _popupService.PushAsync<StoreSearchBottomsheetModel>(model =>
        {
            model.ResultsText = LanguageService.Instance["Results"];
            model.IsInternalTransfer = false;
            model.CollectionSourceOriginal = _appState.User.State?.AccessibleStores.ToList() ?? [];
            model.SelectedSortingOption = model.SortingOptions[0];
        });
    });
}
