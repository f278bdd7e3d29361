/*
 * Drives a bottom sheet that searches shelf locations, hides those already linked to the current
 * item, and links a tapped result to that item after the user confirms. Search results feed
 * CollectionSourceOriginal of the base collection view model, and a successful link passes the
 * returned list to OnLocationAdded. Paths out of the click handler that reach its end or decline
 * the popup call GoBack, which resets the shared search results and pops all popups.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Maui.Views;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.ShelfLocation;
using InStoreApp.Services.Language;
using InStoreApp.Services.ShelfLocation;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.ShelfLocations
{
    public class AddShelfLocationBottomsheetModel(IAppState appState, IShelfLocationService shelfLocationService, IPopupService popupService, ILibConfig libConfig) :
        CollectionBottomSheetViewModel(popupService, libConfig)
    {
        private IAppState _appState = appState;
        private IShelfLocationService _shelfLocationService = shelfLocationService;

        private readonly IPopupService _popupService = popupService;

        public override string TitleText => LanguageService.Instance["ShelfLocation_AddLocation"];

        /// <summary>
        /// Set by the opener; awaited with the list returned by AddItemShelfLink, and only when
        /// that list is not null.
        /// </summary>
        public Func<List<ShelfLocationModel>, Task>? OnLocationAdded { get; set; }
        
        public override AsyncCommand SearchCommand => new(async () =>
        {
            if (string.IsNullOrWhiteSpace(SearchText)) return;

            HasSearched = true;

            var storeNumber = _appState.CurrentStore.State.StoreNumber;
            await _popupService.LoadingIndicator(async () =>
            {
                var shelfLocations = await _shelfLocationService.SearchShelfLocation(SearchText);

                var itemShelfLocations = _appState.ItemDetailsInfo.State?.ShelfLocations;

                // If either list is null, the collection keeps its previous contents.
                if (shelfLocations == null || itemShelfLocations == null) return;

                // ExceptBy drops results whose ShelfId is already linked and keeps one entry per
                // ShelfId; results 1, 2, 3 against linked 2 leave 1 and 3.
                CollectionSourceOriginal = [.. shelfLocations.ExceptBy(itemShelfLocations.Select(x => x.ShelfId), x => x.ShelfId)];
            });
        });

        public override ICommand ItemClickCommand => new AsyncCommand<ShelfLocationModel>(async (ShelfLocationModel item) =>
        {
            if (item == null) return;

            var itemId = _appState.ItemDetailsInfo.State?.BaseItem.Id;
            var itemName = _appState.ItemDetailsInfo.State?.BaseItem.Name;

            // Without an item id, no link is attempted and the sheet simply closes.
            if (itemId.HasValue)
            {
                var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["ShelfLocation_AddShelfLocation"] + "?", string.Format(LanguageService.Instance["ShelfLocation_Add_Confirmation"], item.ShelfNumber, item.ShelfArea, itemName), LanguageService.Instance["ShelfLocation_AddShelfLocation"], LanguageService.Instance["Cancel"]);

                // Anything but an explicit true, including null, closes the sheet without linking.
                if (result != true)
                {
                    await GoBack();
                    return;
                };

                var response = await _popupService.LoadingIndicator(_shelfLocationService.AddItemShelfLink(itemId.Value, item.ShelfId));

                // A null response returns before GoBack, so the sheet stays open.
                if (response == null) return;

                if (OnLocationAdded != null)
                    await OnLocationAdded.Invoke(response);

            }
           

         
            await GoBack();
        });

        public async Task GoBack()
        {
            // Search results are cleared before PopAllAsync closes every popup on the stack.
            _appState.SearchResults.Reset();
            await _popupService.PopAllAsync();
        }
    }
}
