/*
 * Entry screen for stocktaking, offering two routes. One starts a new empty count list and opens
 * its page. The other loads the available count groups and shows a bottom sheet to pick one from.
 * The access properties read the current user's rights from the app state each time they are
 * evaluated, and a navigation command returns to the root page.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.SelectCountGroup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountList;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.StartStocktaking;
public class StartStocktakingPageModel
{
    private ICountListService _countListService;
    private IPopupService _popupService;
    private IAppState _appState;
    private readonly ICountGroupService _countGroupService;
    private readonly INavigationService _navigationService;

    public StartStocktakingPageModel(ICountListService countListService, IPopupService popupService, IAppState appState, ICountGroupService countGroupService, INavigationService navigationService)
    {
        _countListService = countListService;
        _popupService = popupService;
        _appState = appState;
        _countGroupService = countGroupService;
        _navigationService = navigationService;
    }

    /// <summary>
    /// Command for going back to root
    /// </summary>
    public ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await _navigationService.GoBackToRoot(animated: true);
    });

    /// <summary>
    /// Command for initializing counting empty list
    /// </summary>
    public ICommand GoToCountItems => new AsyncCommand(async () =>
    {
        // Navigates only if the service reports that the new count list was created.
        if (await _countListService.NewCountList())
        {
            await _navigationService.NavigateTo<CountListPageModel>();
        }
    });

    /// <summary>
    /// Command for going to select count group popup
    /// </summary>
    public ICommand GoToCountGroup => new Command(() =>
    {
        SelectCountGroup().SafeFireAndForget();
    });

    public async Task SelectCountGroup()
    {
        IEnumerable<CountGroupHeader> countGroups = [];
        // The fetch runs under the loading indicator, and the variable takes whatever result the
        // indicator passes back.
        countGroups = await _popupService.LoadingIndicator(_countGroupService.GetCountGroups());

        // A null result and an empty sequence are both treated as having no count groups. The user
        // gets an information popup, and no bottom sheet opens.
        if (countGroups == null || !countGroups.Any())
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Transaction_CountFromList"], LanguageService.Instance["NoCountGroup_Text"], LanguageService.Instance["Cancel"]);
            return;
        }

        await _popupService.PushAsync<SelectCountGroupBottomsheetModel>(inputModel =>
        {
            // The bottom sheet is seeded before it is shown. Its sort defaults to the first entry,
            // so SortingOptions must contain at least one option.
            inputModel.CollectionSourceOriginal = countGroups;
            inputModel.ResultsText = LanguageService.Instance["Results"];
            inputModel.SelectedSortingOption = inputModel.SortingOptions[0];
        });
    }

    /// <summary>
    /// Has access to count group operation
    /// </summary>
    public bool HasAccessToCountGroup => _appState.UserHasAccessTo(CashierOperation.CountGroup);

    /// <summary>
    /// Has access to count items operation
    /// </summary>
    public object HasAccessToCountItems => _appState.UserHasAccessTo(CashierOperation.CountList);
}
