/*
 * Lets the user pick a store from the stores they may access, with search by text or store number
 * and sorting by name. IsInternalTransfer chooses between two flows. Normally the pick loads that
 * store's configuration and makes the main flyout the root page. In an internal transfer the pick
 * is the destination of a new transfer, and the current store is hidden from the list. Initialize
 * selects the first sort option and then loads the stores; _allStores holds the loaded list and
 * FilteredStores the searched and sorted list on screen. Lifecycle callbacks track backgrounding
 * and send a logged-out user back to login.
 */
using System.Globalization;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Store;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Pages.Login;
using InStoreApp.Pages.Main;
using InStoreApp.Pages.Menu;
using InStoreApp.Services.Authentication;
using InStoreApp.Services.Configuration;
using InStoreApp.Services.InternalTransfer;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.StoreSelection;

public class StoreSelectionPageModel(
    INavigationService navigationService,
    IConfigurationService configurationService,
    IPopupService popupService,
    IAuthenticationService authenticationService,
    IAppState appState,
    IInternalTransferService internalTransferService)
    : ObservableObject, IInitializeAsync, IAppLifecycleAware
{
    private readonly INavigationService _navigationService = navigationService;
    private readonly IConfigurationService _configurationService = configurationService;
    private readonly IPopupService _popupService = popupService;
    private readonly IAuthenticationService _authenticationService = authenticationService;
    private readonly IAppState _appState = appState;
    private readonly IInternalTransferService _internalTransferService = internalTransferService;

    private string _searchText = string.Empty;
    /// <summary>
    /// Set by OnSleep and cleared by OnResume; LogoutCommand skips its login redirect while it is
    /// true.
    /// </summary>
    private bool _isInBackground;
    private bool _isInternalTransfer;
    private DropdownItem? _selectedSortingOption;
    private List<StoreModel> _allStores = new();
    private List<StoreModel> _filteredStores = new();

    /// <summary>
    /// One option per StoreSortingOrder value except None, in Enum.GetValues order, each labelled
    /// by the language key SortingOption_ followed by the value name; Initialize selects the first
    /// one.
    /// </summary>
    public List<DropdownItem> SortingOptions { get; set; } = Enum.GetValues<StoreSortingOrder>()
        .Where(x => x != StoreSortingOrder.None)
        .Select(x => new DropdownItem
        {
            Text = LanguageService.Instance[$"SortingOption_{x}"],
            Data = x
        })
        .ToList();

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public DropdownItem? SelectedSortingOption
    {
        get => _selectedSortingOption;
        set
        {
            // Re-sorts only the list already shown, so an active search stays applied; the field
            // is set directly because the count does not change, so the empty-state and count
            // texts need no update.
            if (!SetProperty(ref _selectedSortingOption, value)) return;
            _filteredStores = SortStores(_filteredStores, SelectedSortingOrder).ToList();
            OnPropertyChanged(nameof(FilteredStores));
        }
    }

    /// <summary>
    /// Falls back to None when nothing is selected, and SortStores leaves None in its input order.
    /// </summary>
    private StoreSortingOrder SelectedSortingOrder => SelectedSortingOption?.Data is StoreSortingOrder order
        ? order
        : StoreSortingOrder.None;

    public bool IsInternalTransfer
    {
        get => _isInternalTransfer;
        set => SetProperty(ref _isInternalTransfer, value);
    }

    public List<StoreModel> FilteredStores
    {
        get => _filteredStores;
        set
        {
            if (!SetProperty(ref _filteredStores, value)) return;
            OnPropertyChanged(nameof(IsStoreListEmpty));
            OnPropertyChanged(nameof(ResultsAmountText));
        }
    }

    /// <summary>
    /// Counts above 100 are rounded down to a hundred with a plus: 250 stores gives 200+ and 101
    /// gives 100+, while exactly 100 shows 100.
    /// </summary>
    public string ResultsAmountText => FilteredStores.Count > 100
        ? Math.Floor(FilteredStores.Count / 100.0) * 100 + "+"
        : FilteredStores.Count.ToString();

    public bool IsStoreListEmpty => FilteredStores.Count == 0;

    public ICommand SearchCommand =>
        new Command(() =>
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                FilteredStores = SortStores(_allStores, SelectedSortingOrder).ToList();
                return;
            }

            // Text that parses as an integer is matched exactly against StoreNumber, so 12 finds
            // store 12 but not 120; any other text is a case-insensitive substring match on Name.
            var isNumber = int.TryParse(SearchText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var storeNo);
            var newStoreList = _allStores.Where(s => isNumber
                ? s.StoreNumber == storeNo
                : s.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase));

            FilteredStores = SortStores(newStoreList, SelectedSortingOrder).ToList();
        });

    /// <summary>
    /// Shows _allStores itself rather than a sorted copy, and leaves SearchText as it is.
    /// </summary>
    public ICommand ClearSearchCommand => new Command(() => FilteredStores = _allStores);

    public ICommand BackButtonCommand => new AsyncCommand(async () =>
    {
        await _navigationService.GoBack(true);
    });

    /// <summary>
    /// Evaluated on each read: in the transfer flow the side button goes back, otherwise it logs
    /// out.
    /// </summary>
    public ICommand SideButtonCommand => IsInternalTransfer ? BackButtonCommand : LogoutCommand;

    public IAsyncCommand LogoutCommand => new AsyncCommand(async () =>
    {
        var confirmationResult = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["LogOut"],
            LanguageService.Instance["LogOutQuestion"],
            LanguageService.Instance["Yes"],
            LanguageService.Instance["No"]);

        if (confirmationResult.GetValueOrDefault())
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _authenticationService.LogOut();
            }, 150);

            // The login page becomes root only if logout took effect and the app is in the
            // foreground; a backgrounded app is redirected by OnResume instead.
            if (!await _authenticationService.IsUserLoggedIn() && !_isInBackground)
            {
                _navigationService.SetRootPage<LoginPageModel>();
            }
        }
    });

    public AsyncAwaitBestPractices.MVVM.AsyncCommand<StoreModel> SelectStoreCommand => new(async storeModel =>
    {
        if (storeModel == null)
            return;

        // Outside a transfer, the store becomes current and the main flyout becomes root only
        // after its configuration was fetched; a failed fetch leaves this page open.
        if (!IsInternalTransfer)
        {
            var isConfigurationFetched = false;
            await _popupService.LoadingIndicator(async () =>
            {
                isConfigurationFetched = await _configurationService.GetConfiguration(storeModel.StoreNumber);
            }, 150);

            if (isConfigurationFetched)
            {
                _appState.CurrentStore.Set(storeModel);
                _navigationService.SetRootFlyoutPage<MenuPageModel, MainPageModel>();
            }
        }
        else
        {
            // On Internal Transfer we are waiting for Destination Store selection.
            var destinationStoreNumber = storeModel.StoreNumber;
            await _popupService.LoadingIndicator(async () =>
            {
                // The transfer page opens, showing the chosen store's name, only if the service
                // created the transfer.
                if (await _internalTransferService.NewInternalTransfer(destinationStoreNumber))
                    await _navigationService.NavigateTo<InternalTransferPageModel>(pageModel =>
                        pageModel.DestinationStoreName = storeModel.Name);
            }, 150);
        }
    });

    public Task Initialize()
    {
        // The sort option is set before GetStores so that the loaded list is sorted by it.
        SelectedSortingOption = SortingOptions[0];
        OnPropertyChanged(nameof(SelectedSortingOrder));
        return GetStores();
    }

    public async void OnResume()
    {
        _isInBackground = false;

        if (!await _authenticationService.IsUserLoggedIn())
        {
            await Task.Delay(500);
            _navigationService.SetRootPage<LoginPageModel>();
        }
    }

    public void OnSleep() => _isInBackground = true;

    private async Task GetStores()
    {
        await _popupService.LoadingIndicator(async () =>
        {
            // A missing user state or store list yields an empty list rather than null.
            _allStores = _appState.User.State?.AccessibleStores?.ToList() ?? new List<StoreModel>();

            // IsInternalTransfer is read here, so it must hold its final value before Initialize
            // runs.
            if (IsInternalTransfer)
            {
                // Exclude Current Store from list because we don't want to Transfer to itself.
                var currentStoreNumber = _appState.CurrentStore?.State?.StoreNumber;
                if (currentStoreNumber != null)
                    _allStores = _allStores.Where(s => s.StoreNumber != currentStoreNumber).ToList();
            }

            // With exactly one store outside a transfer, that store is selected automatically; the
            // list is still filled afterwards.
            if (_allStores.Count == 1 && !IsInternalTransfer)
                await SelectStoreCommand.ExecuteAsync(_allStores[0]);

            FilteredStores = SortStores(_allStores, SelectedSortingOrder).ToList();
        }, 150);
    }

    /// <summary>
    /// Sorting ignores case using the current culture and is lazy, so callers materialize the
    /// result with ToList.
    /// </summary>
    private static IEnumerable<StoreModel> SortStores(IEnumerable<StoreModel> stores, StoreSortingOrder order) => order switch
    {
        StoreSortingOrder.NameAscending => stores.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
        StoreSortingOrder.NameDescending => stores.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
        _ => stores,
    };
}
