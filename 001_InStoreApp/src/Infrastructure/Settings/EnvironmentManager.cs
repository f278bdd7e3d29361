/*
 * Lists the configured backend environments, reports the current one and switches between them. A
 * switch is refused unless logout succeeds; the new environment's name is then written to app
 * storage and, if no user remains logged in, navigation is reset to the login page. The switch
 * option is offered only to users whose permissions include the SwitchEnvironment cashier
 * operation.
 */
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.NavigationService;
using InStoreApp.Pages.Login;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.Authentication;

namespace InStoreApp.Infrastructure.Settings;

public class EnvironmentManager : IEnvironmentManager
{
    private readonly IAppState _appState;
    private readonly IAppStorage _appStorage;
    private readonly IAppSettingsExtended _appSettings;
    private readonly IAuthenticationService _authenticationService;
    private readonly INavigationService _navigationService;

    public EnvironmentManager(
        IAppState appState,
        IAppStorage appStorage,
        IAppSettingsExtended appSettings,
        IAuthenticationService authenticationService,
        INavigationService navigationService)
    {
        _appState = appState;
        _appStorage = appStorage;
        _appSettings = appSettings;
        _authenticationService = authenticationService;
        _navigationService = navigationService;
    }

    public List<EnvironmentItem> GetEnvironmentsList()
    {
        // Each entry is labelled with the environment value's ToString text.
        return _appSettings.AvailableEnvironments
            .ConvertAll(x => new EnvironmentItem(x.ToString(), x));
    }

    public EnvironmentItem GetCurrentEnvironmentItem()
    {
        var az = _appSettings.GetCurrentAzEnvironment();
        return new EnvironmentItem(az.ToString(), az);
    }

    public bool CanShowSwitchEnvironment()
    {
        return _appState.UserHasAccessTo(InStoreBackend.Contracts.Common.CashierOperation.SwitchEnvironment);
    }

    public async Task SwitchEnvironment(AzEnvironment environment)
    {
        // Choosing the environment already in use returns at once, so the user is not logged out
        // for nothing.
        if (_appSettings.GetCurrentAzEnvironment() == environment) return;

        var loggedOut = await _authenticationService.LogOut();

        // When LogOut returns false the stored environment is left as it was.
        if (!loggedOut) return;

        // Written only after a successful logout, so no session continues against the old backend
        // under the new setting.
        _appStorage.Set(StorageKeys.Environment, environment.ToString());

        var isLoggedIn = await _authenticationService.IsUserLoggedIn();
        // The root page is replaced only if the check confirms no user is signed in; otherwise
        // navigation is left alone.
        if (!isLoggedIn)
            _navigationService.SetRootPage<LoginPageModel>();
    }

    public string GetCurrentEnvironment()
    {
        return _appSettings.GetCurrentEnvironment();
    }
}
