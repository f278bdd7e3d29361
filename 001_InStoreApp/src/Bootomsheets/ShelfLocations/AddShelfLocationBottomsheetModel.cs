/*
 * Backs the add-shelf-location sheet. A search looks up shelf locations by text, removes those
 * already linked to the current item in the app state, and hands the rest to the inherited
 * collection source. Tapping a location asks for confirmation, links it to the item through the
 * shelf location service, passes the returned list to the OnLocationAdded callback, and closes the
 * sheet. Closing the sheet also resets the shared search results in the app state.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.ShelfLocation;
using InStoreApp.Services.Language;
using InStoreApp.Services.ShelfLocation;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;
using System.Windows.Input;

namespace InStoreApp.Bootomsheets.ShelfLocations;

public class AddShelfLocationBottomsheetModel : CollectionBottomSheetViewModel
{
    private readonly IAppState _appState;
    private readonly IShelfLocationService _shelfLocationService;

    private readonly IPopupService _popupService;

    public AddShelfLocationBottomsheetModel(IAppState appState, IShelfLocationService shelfLocationService, IPopupService popupService)
    {
        _appState = appState;
        _shelfLocationService = shelfLocationService;
        _popupService = popupService;
    }

    public override string Header => LanguageService.Instance["ShelfLocation_AddLocation"];

    /// <summary>
    /// Set by the opener; it receives the list returned by AddItemShelfLink, and only after a link
    /// call returns non-null.
    /// </summary>
    public Func<List<ShelfLocationModel>,Task>? OnLocationAdded { get; set; }

    /// <summary>
    /// A new command is built on each property read; allowsMultipleExecutions false blocks
    /// overlapping runs of that instance only.
    /// </summary>
    public override AsyncCommand SearchCommand => new(async () =>
    {
        // Blank or whitespace text skips the service call and leaves the current collection as it
        // is.
        if (string.IsNullOrWhiteSpace(SearchText))
            return;

        var storeNumber = _appState.CurrentStore.State.StoreNumber;

        await _popupService.LoadingIndicator(async () =>
        {

            var result = await _shelfLocationService.SearchShelfLocation(SearchText);

            var exitingLocations = _appState.ItemDetailsInfo.State?.ShelfLocations;

            // If either the search result or the item's linked locations is null, the collection
            // is not replaced.
            if(result == null || exitingLocations == null)
            {
                return;
            }
            // For example, results with ShelfIds 1, 2 and 3 and a linked ShelfId of 2 leave 1 and
            // 3; ExceptBy also keeps only one entry per ShelfId.
            var filteredExistingLocations = result.ExceptBy(exitingLocations.Select(x => x.ShelfId), x => x.ShelfId).ToList();

            CollectionSourceOrginal = filteredExistingLocations;
        });

    },
    null,
    null,
    allowsMultipleExecutions: false);

    public override ICommand ItemClickCommand => new AsyncCommand<ShelfLocationModel>(async (item) =>
    {
        if (item is null)
            return;

        var currentItemId = _appState.ItemDetailsInfo.State?.BaseItem.Id;
        var currentItemeName = _appState.ItemDetailsInfo.State?.BaseItem.Name;

        // Without a current item id, no confirmation or link happens and the sheet just closes.
        if (currentItemId is not null)
        {
            var result = await _popupService.DisplayDecisionPopup($"{LanguageService.Instance["ShelfLocation_AddShelfLocation"]}?", string.Format(LanguageService.Instance["ShelfLocation_Add_Confirmation"], item.ShelfNumber, item.ShelfArea, currentItemeName), LanguageService.Instance["ShelfLocation_AddShelfLocation"], LanguageService.Instance["Cancel"]);

            // Any answer other than true, including null, closes the sheet without linking.
            if (result != true)
            {
                await GoBack();
                return;
            }

            var allShelfLocations = await _popupService.LoadingIndicator(
                _shelfLocationService.AddItemShelfLink(currentItemId.Value, item.ShelfId));

            // A null link result returns early, so the callback is skipped and the sheet stays
            // open.
            if(allShelfLocations == null)
            {
                return;
            }

            if(OnLocationAdded is not null)
            {
                await OnLocationAdded(allShelfLocations);
            }
        }
        await GoBack();
    });

    public async Task GoBack()
    {
        // Every closing path (cancel, no item, success) goes through here, so each one clears the
        // shared search results.
        _appState.SearchResults.Reset(null);
        await _popupService.PopAllAsync();
    }
}
