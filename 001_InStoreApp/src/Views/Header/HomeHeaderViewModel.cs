/*
 * View model for the home header. It exposes the current store name, whether environment switching
 * is offered and the current environment name, plus commands that open the user-preferences bottom
 * sheet and navigate to settings.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Bottomsheets.UserPreferences;
using InStoreApp.Infrastructure.Settings;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Settings;
using InStoreBackend.Client.StoreApi;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Views.Header;

public class HomeHeaderViewModel : ObservableObject
{
    private IAppState _appState;
    private IPopupService _popupService;
    private INavigationService _navigationService;

    public HomeHeaderViewModel(IEnvironmentManager environmentManager, IAppState appState, IPopupService popupService, INavigationService navigationService)
    {
        _appState = appState;
        _popupService = popupService;
        _navigationService = navigationService;

        // Both environment values are read once at construction and never change afterwards.
        // StoreName, by contrast, is read from app state on every get, but raises no change
        // notification itself.
        CanShowSwitchEnvironment = environmentManager.CanShowSwitchEnvironment();
        CurrentEnvironment = environmentManager.GetCurrentEnvironment();
    }

    public string StoreName => _appState.CurrentStore.State?.Name ?? string.Empty;

    public bool CanShowSwitchEnvironment { get; }
    public string CurrentEnvironment { get; }

    /// <summary>
    /// Every read of this property, like SettingsCommand, builds a new AsyncCommand.
    /// </summary>
    public ICommand UserInfoCommand => new AsyncCommand(async () =>
    {
        await _popupService.PushAsync<UserPreferencesBottomsheetModel>();
    });

    public ICommand SettingsCommand => new AsyncCommand(async () =>
    {
        await _navigationService.NavigateTo<SettingsPageModel>();
    });

}
