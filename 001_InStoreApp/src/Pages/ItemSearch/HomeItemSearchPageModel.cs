/*
 * Home-screen item search page model that replaces the base class's back and select commands.
 * Selecting an item clears the search text and fetches item details only when the selection
 * differs from the item already held in the shared app state. It then opens the item details page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.SearchItem;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemSearch
{
    public class HomeItemSearchPageModel : BaseItemSearchPageModel
    {
        private readonly IAppState _appState;
        private readonly INavigationService _navigationService;
        private readonly IItemDetailsService _itemDetailsService;
        private readonly IPopupService _popupService;

        public HomeItemSearchPageModel(
            IScannerService scanner,
            ISearchItemService searchItemService,
            IAppState appState,
            INavigationService navigationService,
            IItemDetailsService itemDetailsService,
            IPopupService popupService,
            IItemIdentifierResolver itemIdentifierResolver)
            : base(searchItemService, appState, scanner, popupService, navigationService, itemDetailsService, itemIdentifierResolver)
        {
            _appState = appState;
            _navigationService = navigationService;
            _itemDetailsService = itemDetailsService;
            _popupService = popupService;
        }

        /// <summary>
        /// Each read of this property builds a new AsyncCommand instance.
        /// </summary>
        public override AsyncCommand GoBackCommand => new(async () =>
        {
            await _navigationService.GoBack(true);
        });

        public override AsyncCommand<ItemModel?> SelectItemCommand => new(async (item) =>
        {
            // A null selection ends the command without clearing the search text or navigating.
            if (item is null)
            {
                return;
            }

            SearchText = string.Empty;

            // The fetch is skipped when stored details exist and ContainsIdentifier matches their
            // base item's identifier against the selected one, so reselecting the current item
            // opens its details without a loading indicator.
            var currentDetailedItemModel = _appState.ItemDetailsInfo.State;
            if (currentDetailedItemModel == null
              || !ItemIdentifiersHelper.ContainsIdentifier(item.ItemIdentifier, currentDetailedItemModel.BaseItem.ItemIdentifier))
            {
                // ladeindikator anzeigen wenn selektierte artikel != aktuellen item
                await _popupService.LoadingIndicator(async () => await _itemDetailsService.GetItemDetails(item.Id), 150);
            }

            // Navigation runs in both branches, after any details fetch has been awaited.
            await _navigationService.NavigateTo<ItemDetailsPageModel>(null, true);
        });
    }
}
