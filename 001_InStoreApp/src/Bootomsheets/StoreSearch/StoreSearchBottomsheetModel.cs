/*
 * Lists stores in a bottom sheet, filters them by typed store number or name, sorts them by a
 * chosen order, and acts on the store the user taps. Search, clear and a change of sorting option
 * each rebuild CollectionDisplay from CollectionSourceOrginal through SortStores, and do nothing
 * unless that source is a List<StoreModel>. A tap either loads the store's configuration and makes
 * it the current store, or, when IsInternalTransfer is set, starts an internal transfer to it,
 * adds AddedItem and opens the transfer page. The sheet is closed on both paths.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Maui.Views;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Store;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Pages.Main;
using InStoreApp.Pages.Menu;
using InStoreApp.Services.Configuration;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Language;
using InStoreApp.Static;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Bootomsheets.StoreSearch;

public class StoreSearchBottomsheetModel : CollectionBottomSheetViewModel
{
    // services
    INavigationService _navigationService;
    IConfigurationService _configurationService;
    IItemTransactionService _itemTransactionService;
    IAppState _appState;
    IPopupService _popupService;
    IInternalTransferService _internalTransferService;

    public StoreSearchBottomsheetModel
    (
    INavigationService navigationService,
    IConfigurationService configurationService,
    IItemTransactionService addService,
    IAppState appState,
    IPopupService popupService,
    IInternalTransferService internalTransferService
    )
    {
        _navigationService = navigationService;
        _configurationService = configurationService;
        _itemTransactionService = addService;
        _appState = appState;
        _popupService = popupService;
        _internalTransferService = internalTransferService;

        // The None value is left out so it can't be picked, and each text is looked up by
        // "SortingOption_" plus the enum name, e.g. "SortingOption_NameAscending".
        SortingOptions = [.. Enum.GetValues<StoreSortingOrder>().Where(x => x!= StoreSortingOrder.None).Select(x => new DropdownItem()
        {
            Text = LanguageService.Instance[$"SortingOption_{x}"]!,
            Data = x
        })];
    }
    public List<DropdownItem> SortingOptions { get; set; }
    DropdownItem? _selectedSortingOption;
    public DropdownItem? SelectedSortingOption
    {
        get => _selectedSortingOption;

        set
        {
            // Resorting only runs when the value really changed, and it sorts the whole original
            // list, so a search filter in effect is not kept.
            if (!SetProperty(ref _selectedSortingOption, value))
                return;

            if (CollectionSourceOrginal is not List<StoreModel> orginalCollection)
                return;

            CollectionDisplay = [.. SortStores(orginalCollection, SelectedSortingOrder)];
        }
    }
    /// <summary>
    /// Added to the transaction only after an internal transfer has been created; when null,
    /// nothing is added.
    /// </summary>
    public SimpleItem? AddedItem { get; set; }

    public override string Header => LanguageService.Instance["Search_forStore"];

    /// <summary>
    /// Falls back to None when nothing is selected or Data holds no StoreSortingOrder, which makes
    /// SortStores keep the list order.
    /// </summary>
    public StoreSortingOrder SelectedSortingOrder =>
    SelectedSortingOption?.Data is StoreSortingOrder order
        ? order
        : StoreSortingOrder.None;

    bool _isInternalTransfer;
    public bool IsInternalTransfer
    {
        get => _isInternalTransfer;
        set => SetProperty(ref _isInternalTransfer, value);
    }

    public override ICommand SearchCommand => new Command(() =>
    {
        if (CollectionSourceOrginal is not List<StoreModel> orginalCollection)
            return;

        if (string.IsNullOrWhiteSpace(SearchText))
        {
            // No search text → show complete list
            CollectionDisplay = [.. SortStores(orginalCollection, SelectedSortingOrder)];
            return;
        }

        // Text that parses as an integer matches only an equal StoreNumber, so "42" finds store 42
        // but not 142; any other text matches names containing it, ignoring case.
        bool isNumber = int.TryParse(SearchText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var storeNo);

        var filtered = orginalCollection
            .Where(s => isNumber
                ? s.StoreNumber == storeNo
                : s.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase))
            .ToList();

        CollectionDisplay = [.. SortStores(filtered, SelectedSortingOrder)];
    });

    public override ICommand ItemClickCommand => new AsyncCommand<StoreModel>(async (storeModel) =>
    {
        if (storeModel is null)
            return;

        if (!IsInternalTransfer)
        {
            // The store becomes current and the root page is replaced only when loading its
            // configuration succeeds; the sheet closes either way.
            if (await _configurationService.GetConfiguration(storeModel.StoreNumber))
            {
                _appState.CurrentStore.Set(storeModel);
                _navigationService.SetRootFlyoutPage<MenuPageModel, MainPageModel>();
            }
            await _popupService.PopAsync();
            return;
        }

        int destinationStoreNumber = storeModel.StoreNumber;

        await _popupService.LoadingIndicator(async () =>
        {
            // After IT bet the items is added to the ITBet
            var itHasBeenSent = await _internalTransferService.NewInternalTransfer(destinationStoreNumber);
            // When no transfer was created, no item is added and no navigation happens, but the
            // sheet below still closes.
            if (!itHasBeenSent)
                return;

            if (AddedItem is not null)
                await _itemTransactionService.Add(AddedItem);

            // The page model receives the destination store's name as part of the navigation.
            await _navigationService.NavigateTo<InternalTransferPageModel>(pageModel => pageModel.DestinationStoreName = storeModel.Name);
        }, 150);
        await _popupService.PopAsync();

    });

    /// <summary>
    /// Shows the full list again in the selected order.
    /// </summary>
    public override ICommand ClearSearchCommand => new Command(() =>
    {
        if (CollectionSourceOrginal is not List<StoreModel> orginalCollection)
            return;

        CollectionDisplay = [.. SortStores(orginalCollection, SelectedSortingOrder)];
    });

    /// <summary>
    /// Any order other than the two name orders, None included, returns the input unchanged; names
    /// compare case-insensitively in the current culture, so "apple" comes before "Banana".
    /// </summary>
    public static IEnumerable<StoreModel> SortStores(IEnumerable<StoreModel> stores, StoreSortingOrder order) => order switch
    {
        StoreSortingOrder.NameAscending => stores.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
        StoreSortingOrder.NameDescending => stores.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
        _ => stores,
    };
}
