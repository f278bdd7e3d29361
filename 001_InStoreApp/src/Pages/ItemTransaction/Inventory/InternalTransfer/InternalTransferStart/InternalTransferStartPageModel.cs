/*
 * Starts an internal transfer by letting the user pick a destination store. Both the button
 * command and a scan lead to GetStoreAndShowBottomsheet, inside a loading indicator. That method
 * builds the list from the user's accessible stores minus the current store and opens the store
 * search bottom sheet with it. A scan also looks up the scanned item first and hands it to the
 * sheet as AddedItem. When no other store remains, an information popup is shown instead of the
 * sheet.
 */
using CommunityToolkit.Maui.Layouts;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Models.Item;
using InStoreApp.Models.Store;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart
{
    public class InternalTransferStartPageModel : StartTransactionPageModel
    {
        private readonly ItemTransactionPageDependencies _dependencies;

        public InternalTransferStartPageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
        {
            _dependencies = dependencies;
        }

        public ICommand GoToInternalTransfer => new AsyncCommand(async () => await _dependencies.PopupService.LoadingIndicator(async () => await GetStoreAndShowBottomsheet(), 150));

        public virtual ICommand GoBackCommand => new AsyncCommand(async () => await _dependencies.NavigationService.GoBack(true));

        public override async Task<bool> AddScannedItemToCart(string scanCode = "", TransactionType? transactionType = null)
        {
            await _dependencies.PopupService.LoadingIndicator(async () => await GetStoreAndShowBottomsheet(scanCode), 150);
            // This always returns false. The scanned code is only passed on to the store sheet and
            // is not added to a cart here.
            return false;
        }

        private List<StoreModel> GetStores()
        {
            // Null user state or a null store list gives an empty list.
            var stores = AppState.User.State?.AccessibleStores?.ToList() ?? new List<StoreModel>();
            // The current store is excluded by StoreNumber only when one is set. Accessible stores
            // 1, 2 and 3 with current store 2 leave 1 and 3, and with no current store all three
            // stay.
            if (AppState.CurrentStore?.State?.StoreNumber is int currentStoreNumber)
            {
                stores = stores.Where(s => s.StoreNumber != currentStoreNumber).ToList();
            }
            return stores;
        }

        private async Task GetStoreAndShowBottomsheet(string? scanText = null)
        {
            SimpleItem? item = null;

            List<StoreModel> stores = GetStores();
            // An empty list ends the flow with a popup, before any item lookup takes place.
            if (!stores.Any())
            {
                await _dependencies.PopupService.DisplayInformationPopup(LanguageService.Instance[LanguageResourceKeyConstants.Store], LanguageService.Instance[LanguageResourceKeyConstants.NoStoresFound],
                    LanguageService.Instance[LanguageResourceKeyConstants.Cancel]);
                return;
            }

            // Null or empty scan text skips the lookup, so AddedItem stays null.
            if (!string.IsNullOrEmpty(scanText))
            {
                var itemResult = await _dependencies.ItemDetailsService.GetSimpleItem(scanText);
                item = itemResult;
            }

            // The initializer hands the filtered stores and the looked-up item to the sheet, marks
            // it as an internal transfer and preselects its first sorting option.
            await _dependencies.PopupService.PushAsync<StoreSearchBottomsheetModel>((pageModel) =>
            {
                pageModel.ResultsText = LanguageService.Instance[LanguageResourceKeyConstants.Results];
                pageModel.IsInternalTransfer = true;
                pageModel.CollectionSourceOrginal = stores;
                pageModel.AddedItem = item;
                pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
            });
        }

    }
}
