/*
 * Holds the cashier number and PIN typed for a store. LogInCommand builds cashier options from
 * them, TenantLoginUrl and StoreInfo.StoreNo, then runs login, profile load and configuration load
 * in that order under a loading indicator. The chain stops at the first call that returns false.
 * Only when all three succeed does the store become current, the inactivity service start and the
 * main page become the root. ChangeStoreCommand reopens the QR scan bottomsheet and passes
 * LogInWithEntraCommand on to it.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Bottomsheets.ScanStore;
using InStoreApp.Infrastructure.Authentication;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Authentication;
using InStoreApp.Models.Store;
using InStoreApp.Pages.Main;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Authorization;
using InStoreApp.Services.Configuration;
using InStoreApp.Services.Inactivity;
using InStoreBackend.Contracts.Stores;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Login;

/// <summary>
/// Cashier login for the store read from its QR code (see ScanStoreBottomsheetModel): the cashier
/// number and PIN are entered into the tenant's login page, and the cashier then works in that store.
/// </summary>
public class CashierLoginPageModel(
    IAuthenticationService authenticationService,
    IAuthenticationOptionsFactory authenticationOptionsFactory,
    IAuthorizationService authorizationService,
    IConfigurationService configurationService,
    IInactivityService inactivityService,
    INavigationService navigationService,
    IPopupService popupService,
    IAppState appState) : ObservableObject
{
    private readonly IAuthenticationService _authenticationService = authenticationService;
    private readonly IAuthenticationOptionsFactory _authenticationOptionsFactory = authenticationOptionsFactory;
    private readonly IAuthorizationService _authorizationService = authorizationService;
    private readonly IConfigurationService _configurationService = configurationService;
    private readonly IInactivityService _inactivityService = inactivityService;
    private readonly INavigationService _navigationService = navigationService;
    private readonly IPopupService _popupService = popupService;
    private readonly IAppState _appState = appState;

    /// <summary>
    /// Starts as null!, so StoreInfo must be set before LogInCommand runs, because that command
    /// reads StoreInfo.StoreNo twice.
    /// </summary>
    private StoreInfo _storeInfo = null!;
    private string _cashierNumber = string.Empty;
    private string _pin = string.Empty;
    /// <summary>
    /// Starts as null!; ChangeStoreCommand hands whatever value it holds to the scan bottomsheet.
    /// </summary>
    private ICommand _logInWithEntraCommand = null!;

    /// <summary>
    /// The tenant's authority, looked up when the QR code was read.
    /// </summary>
    public string? TenantLoginUrl { get; set; }

    /// <summary>
    /// SetProperty raises PropertyChanged only when the new value differs, so bound views refresh
    /// on real changes.
    /// </summary>
    public StoreInfo StoreInfo
    {
        get => _storeInfo;
        set => SetProperty(ref _storeInfo, value);
    }

    public string CashierNumber
    {
        get => _cashierNumber;
        set => SetProperty(ref _cashierNumber, value);
    }

    public string Pin
    {
        get => _pin;
        set => SetProperty(ref _pin, value);
    }

    public ICommand LogInWithEntraCommand
    {
        get => _logInWithEntraCommand;
        set => SetProperty(ref _logInWithEntraCommand, value);
    }

    /// <summary>
    /// Scanning another store's QR code sets that store on this page.
    /// </summary>
    public ICommand ChangeStoreCommand => new AsyncCommand(async () =>
    {
        // The getter builds a new AsyncCommand on every read; the callback gives the new
        // bottomsheet model this page's LogInWithEntraCommand.
        await _popupService.PushAsync<ScanStoreBottomsheetModel>(model =>
        {
            model.LogInWithEntraCommand = LogInWithEntraCommand;
        });
    });

    /// <summary>
    /// isLoggedIn stays false unless all three awaited calls return true, and it is read only after
    /// the loading indicator finishes.
    /// </summary>
    public ICommand LogInCommand => new AsyncCommand(async () =>
    {
        var isLoggedIn = false;
        await _popupService.LoadingIndicator(async () =>
        {
            // The cast requires the factory to return CashierAuthenticationOptions for
            // AuthenticationMethod.Cashier; any other type throws InvalidCastException.
            var options = (CashierAuthenticationOptions)_authenticationOptionsFactory.Create(AuthenticationMethod.Cashier);
            options.TenantLoginUrl = TenantLoginUrl;
            // The same StoreNo goes into the credentials and into the configuration lookup below,
            // so login and configuration refer to one store.
            options.CashierCredentials = new CashierCredentials
            {
                StoreNumber = StoreInfo.StoreNo,
                CashierNumber = CashierNumber,
                Pin = Pin
            };

            // The profile is loaded only after a successful login, and the store becomes current
            // only once its configuration has loaded.
            isLoggedIn = await _authenticationService.Login(options)
                         && await _authorizationService.GetUserProfile()
                         && await _configurationService.GetConfiguration(StoreInfo.StoreNo);
        });

        // On failure nothing changes: no current store is set, the inactivity service is not
        // initialised and no navigation happens.
        if (!isLoggedIn)
        {
            return;
        }

        // Converts the backend StoreInfo into the app's StoreModel before storing it as the
        // current store.
        _appState.CurrentStore.Set(StoreModel.FromBackendStoreInfo(StoreInfo));
        _inactivityService.Init();
        _navigationService.SetRootPage<MainPageModel>();
    });
}
