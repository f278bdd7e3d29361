/*
 * Lets the user pick a store from a searchable, sortable list in a bottom sheet, then acts on that
 * pick in one of two modes. Search, clear and a change of sorting option all rebuild
 * CollectionDisplay through SortStores, with name-ascending order when no option is chosen. With
 * IsInternalTransfer false, a tap loads that store's configuration, makes it the current store and
 * sets the main page as root; the sheet closes whether or not the configuration loads. Otherwise
 * the tap starts an internal transfer to the store and opens the transfer page, closing the sheet
 * only on that path, and then adds AddedItem if one is set.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Models.Store;
using InStoreApp.Pages.Main;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Services.Configuration;
using InStoreApp.Services.Inactivity;
using InStoreApp.Services.ItemTransaction;
using IInternalTransferService = InStoreApp.Services.ItemTransaction.InternalTransfer.IInternalTransferService;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using Command = Microsoft.Maui.Controls.Command;

namespace InStoreApp.Bottomsheets.StoreSearch
{
    public class StoreSearchBottomsheetModel : CollectionBottomSheetViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IConfigurationService _configurationService;
        private readonly IItemTransactionService _itemTransactionService;
        private readonly IAppState _appState;
        private readonly IInternalTransferService _internalTransferService;
        private readonly IPopupService _popupService;
        private readonly IInactivityService _inactivityService;

        /// <summary>
        /// Stays null until the user picks an option, and SelectedSortingOrder reads that as
        /// NameAscending.
        /// </summary>
        private DropdownItem _selectedSortingOption;

        /// <summary>
        /// Decides in ItemClickCommand whether a tap chooses the current store or a transfer
        /// destination.
        /// </summary>
        private bool _isInternalTransfer;

        public StoreSearchBottomsheetModel(
          INavigationService navigationService,
          IConfigurationService configurationService,
          IItemTransactionService addService,
          IAppState appState,
          IPopupService popupService,
          IInternalTransferService internalTransferService,
          IInactivityService inactivityService,
          ILibConfig libConfig)
          : base(popupService, libConfig)
        {
            _navigationService = navigationService;
            _configurationService = configurationService;
            _itemTransactionService = addService;
            _appState = appState;
            _internalTransferService = internalTransferService;
            _popupService = popupService;
            _inactivityService = inactivityService;
            // None is left out of the dropdown because SortStores returns it unsorted; the
            // option text comes from language keys such as SortingOption_NameAscending.
            SortingOptions = Enum.GetValues<StoreSortingOrder>().Where(x => x != StoreSortingOrder.None).Select(x => new DropdownItem { Text = LanguageService.Instance[$"SortingOption_{x}"], Data = x }).ToList();
        }

        public List<DropdownItem> SortingOptions { get; set; }

        public DropdownItem SelectedSortingOption
        {
            get => _selectedSortingOption;
            set
            {
                // SetProperty returns false for an unchanged value, so choosing the same option
                // again does not sort again.
                if (!SetProperty(ref _selectedSortingOption, value, nameof(SelectedSortingOption)))
                    return;

                // Sorts the list that is currently shown, so any search filter is kept; nothing
                // happens while the display is not a List<StoreModel>.
                if (CollectionDisplay is not List<StoreModel> display)
                    return;

                CollectionDisplay = SortStores(display, SelectedSortingOrder).ToList();
            }

            
        }

        /// <summary>
        /// A null value means that no item is added after the transfer page opens.
        /// </summary>
        public SimpleItem AddedItem { get; set; }

        public override string TitleText => LanguageService.Instance["Select_Store"];

        /// <summary>
        /// Falls back to NameAscending both when nothing is selected and when Data is not a
        /// StoreSortingOrder.
        /// </summary>
        public StoreSortingOrder SelectedSortingOrder => SelectedSortingOption?.Data is StoreSortingOrder order ? order : StoreSortingOrder.NameAscending;

        public bool IsInternalTransfer
        {
            get => _isInternalTransfer;
            set => SetProperty(ref _isInternalTransfer, value, nameof(IsInternalTransfer));
        }

        public override ICommand SearchCommand =>  new Command(() =>
        {
            // Filters the unfiltered source rather than the shown list, so each search replaces
            // the previous result instead of narrowing it.
            if (CollectionSourceOriginal is not List<StoreModel> list)
                return;

            HasSearched = true;

            if (string.IsNullOrWhiteSpace(SearchText))
            {
                CollectionDisplay = SortStores(list, SelectedSortingOrder).ToList();
                return;
            }

            // Text that parses as an integer matches only the exact store number. For example,
            // "12" finds store 12 but not store 112 or a name containing "12". Any other text
            // matches a case-insensitive substring of the name.
            var isNumber = int.TryParse(SearchText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var storeNo);

            var filtered = list.Where(s =>
                isNumber
                    ? s.StoreNumber == storeNo
                    : s.Name.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase)).ToList();

            CollectionDisplay = SortStores(filtered, SelectedSortingOrder).ToList();
        });
        
        public override ICommand ItemClickCommand => new AsyncCommand<StoreModel>(async (storeModel) =>
        {
            if (storeModel is null)
                return;
            
            if (IsInternalTransfer == false)
            {
                // If the configuration does not load, the store is not set and the sheet simply
                // closes, leaving the user where they were.
                if (await _configurationService.GetConfiguration(storeModel.StoreNumber) == true)
                {
                    _appState.CurrentStore.Set(storeModel);
                    // The store's configuration holds the inactivity timeout, so the watch starts
                    // here, once the user is in.
                    _inactivityService.Init();
                    _navigationService.SetRootPage<MainPageModel>();
                }

                await _popupService.PopAsync(true);
                return;
            }

            // Runs as a local function so the whole transfer happens under the loading indicator
            // below. Each early return leaves the sheet open.
            async Task Transfer()
            {
                if (await _internalTransferService.NewInternalTransfer(storeModel.StoreNumber) == false)
                    return;

                // Continues only when the cart already holds an InternalTransferCartModel.
                if (_appState.Cart.State is not InternalTransferCartModel model)
                    return;

                model.DestinationStoreNumber = storeModel.StoreNumber;
                // Writes the changed model back through Set rather than only changing it in place.
                _appState.Cart.Set(model);

                await _navigationService.NavigateTo<InternalTransferPageModel>(pagemodel =>
                {
                    pagemodel.DestinationStoreName = storeModel.Name;
                }, true);

                await _popupService.PopAsync(true);

                // The item is added only after navigation has finished and the sheet has closed.
                if (AddedItem is not null)
                {
                    await _itemTransactionService.Add(AddedItem);
                }
            }

            await _popupService.LoadingIndicator(Transfer, 150);
            
        });


        /// <summary>
        /// Shows the full source again in the current sort order; HasSearched is left as it was.
        /// </summary>
        public override ICommand ClearSearchCommand => new Command(() =>
        {
            if (CollectionSourceOriginal is not List<StoreModel> list)
                return;

            CollectionDisplay = SortStores(list, SelectedSortingOrder).ToList();
        });

        /// <summary>
        /// Name sorting ignores case under the current culture, and OrderBy keeps stores with equal
        /// names in their source order. Any other value, including None, returns the input
        /// unchanged.
        /// </summary>
        public static IEnumerable<StoreModel> SortStores(IEnumerable<StoreModel> stores, StoreSortingOrder order) => order switch
        {
            StoreSortingOrder.NameAscending => stores.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
            StoreSortingOrder.NameDescending => stores.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
            _ => stores, //default
        };

    }
}
