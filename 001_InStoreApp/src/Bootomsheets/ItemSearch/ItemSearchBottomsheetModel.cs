/*
 * Backs an item search bottom sheet. A non-blank search text goes to the search service behind a
 * loading indicator, and the results are stored in the sheet's original collection, sorted by the
 * current sorting choice. Choosing another sorting option re-sorts that stored list into the
 * displayed collection. Tapping an item closes the sheet and adds it to the item transaction. The
 * details command loads item details into app state when needed, navigates to the details page and
 * then closes the sheet.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Pages.ItemSearch;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.SearchItem;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ItemSearch;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;
using System.Windows.Input;

namespace InStoreApp.Bootomsheets.ItemSearch {

    public class ItemSearchBottomsheetModel : CollectionBottomSheetViewModel {
        private readonly IAppState appState;

        private readonly INavigationService navigationService;

        private readonly IItemDetailsService itemDetailsService;

        private readonly ISearchItemService searchItemService;

        private readonly IItemTransactionService addService;

        private readonly IPopupService popupService;

        private DropdownItem _selectedSortingOption;

        public ItemSearchBottomsheetModel(IAppState appState, INavigationService navigationService, IItemDetailsService itemDetailsService, ISearchItemService searchItemService, IItemTransactionService addService, IPopupService popupService)
        {
            this.appState = appState;
            this.navigationService = navigationService;
            this.itemDetailsService = itemDetailsService;
            this.searchItemService = searchItemService;
            this.addService = addService;
            this.popupService = popupService;

            // Every sorting value except None becomes a dropdown entry, labelled through a
            // "SortingOption_" plus value-name language key, with the enum value kept in Data for
            // SelectedSortingOrder to read back.
            this.SortingOptions = Enum.GetValues<ItemsSortingOrder>().Where(x => x != ItemsSortingOrder.None).Select(x => new DropdownItem
            {
                Text = LanguageService.Instance[$"SortingOption_{x}"],
                Data = x
            }).ToList();
        }

        public DropdownItem SelectedSortingOption
        {
            get => _selectedSortingOption;
            set
            {
                // Re-sorting happens only on a real change and only once search results exist as a
                // List<ItemModel>; before any search, the option is just stored and the next
                // search applies it.
                if (!SetProperty(ref _selectedSortingOption, value))
                {
                    return;
                }

                if(CollectionSourceOrginal is not List<ItemModel> items)
                {
                    return;
                }

                CollectionDisplay = SortItems(items, SelectedSortingOrder).ToList();
            }
        }

        /// <summary>
        /// A null option, or Data that is not an ItemsSortingOrder, yields the enum's default
        /// value.
        /// </summary>
        private ItemsSortingOrder SelectedSortingOrder => (SelectedSortingOption?.Data as ItemsSortingOrder?).GetValueOrDefault();

        public override string Header => LanguageService.Instance["Search_items"];

        public List<DropdownItem> SortingOptions { get; }

        /// <summary>
        /// Names compare case-insensitively in the current culture; any other order, such as None,
        /// returns the input in its existing order.
        /// </summary>
        private static IEnumerable<ItemModel> SortItems(IEnumerable<ItemModel> items, ItemsSortingOrder order)
        {
            return order switch
            {
                ItemsSortingOrder.NameAscending => items.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
                ItemsSortingOrder.NameDescending => items.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
                _ => items
            };
        }

        /// <summary>
        /// A new command instance is built on each read of the property.
        /// </summary>
        public override AsyncCommand SearchCommand => new AsyncCommand(async () =>
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                return;
            }
            
            var result = await popupService.LoadingIndicator(searchItemService.SearchForItem(SearchText), 150);

            // A null result leaves the previous results in place.
            if (result is not null)
            {
                CollectionSourceOrginal = SortItems(result, SelectedSortingOrder).ToList();
            }
        });

        public AsyncCommand<ItemModel> DetailsCommand => new AsyncCommand<ItemModel>(async (ItemModel item) =>
        {
            if(item is null)
            {
                return;
            }
            SearchText = string.Empty;

            // do not try to reload item if it has been already loaded
            var loadedItem = appState.ItemDetailsInfo.State?.BaseItem;

            // Details are fetched only when app state holds no item, or when the held item's
            // identifier does not contain the tapped item's identifier; the fetch is awaited
            // before navigating.
            if(loadedItem is null || !loadedItem.ItemIdentifier.ContainsIdentifier(item.ItemIdentifier))
            {
                await itemDetailsService.GetItemDetails(item.Id);
            }
            
            await navigationService.NavigateTo<ItemDetailsPageModel>(null);
            await popupService.PopAsync();
        });

        public override ICommand ItemClickCommand => new AsyncCommand<ItemModel>(async (ItemModel item) =>
        {
            if (item == null)
            {
                return;
            }
            // The sheet closes before the add; only the identifier, Id and Name are passed on as a
            // SimpleItem.
            await popupService.PopAsync();
            await addService.Add(new SimpleItem(item.ItemIdentifier)
            {
                Id = item.Id,
                Name = item.Name
            });
        });
    }
}
