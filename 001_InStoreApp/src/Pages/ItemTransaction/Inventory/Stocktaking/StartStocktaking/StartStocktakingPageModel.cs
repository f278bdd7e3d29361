/*
 * Drives the stocktaking start screen, which has two paths. Counting items creates a new count
 * list behind a loading indicator and opens the count list page only when creation reports
 * success. Choosing a count group runs SelectCountGroup without awaiting it. That method loads the
 * groups, shows an information popup when none come back, and otherwise opens the selection bottom
 * sheet filled with them. Two access properties read the user's cashier-operation permissions from
 * the app state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.SelectCountGroup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountList;
using InStoreApp.Resources.Languages;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.StartStocktaking;

public class StartStocktakingPageModel
{
    private ICountListService _countListService;
    private IPopupService _popupService;
    private IAppState _appState;
    private ICountGroupService _countGroupService;
    private INavigationService _navigationService;

    public StartStocktakingPageModel(
        ICountListService countListService,
        IPopupService popupService,
        IAppState appState,
        ICountGroupService countGroupService,
        INavigationService navigationService)
    {
        _countListService = countListService;
        _popupService = popupService;
        _appState = appState;
        _countGroupService = countGroupService;
        _navigationService = navigationService;
    }

    public ICommand GoBackCommand =>
        new AsyncCommand(async () =>
        {
            // Returns to the root of the navigation stack, not one step back.
            await _navigationService.GoBackToRoot();
        });

    public ICommand GoToCountItems =>
        new AsyncCommand(async () =>
        {
            await _popupService.LoadingIndicator(
                async () =>
                {
                    if (await _countListService.NewCountList())
                    {
                        await _navigationService.NavigateTo<CountListPageModel>();
                    }
                });
        });

    /// <summary>
    /// The synchronous Command returns at once. Because of SafeFireAndForget, exceptions from
    /// SelectCountGroup do not propagate through the command's Execute call.
    /// </summary>
    public ICommand GoToCountGroup =>
        new Command(() => SelectCountGroup().SafeFireAndForget());

    public async Task SelectCountGroup()
    {
        // This empty initial value is always replaced by the awaited result below.
        IEnumerable<CountGroupHeader?> countGroups = [];

        countGroups = await _popupService.LoadingIndicator(
                _countGroupService.GetCountGroups());

        // A null result and an empty result both end in the same popup, and no bottom sheet opens.
        if (countGroups == null || !countGroups.Any())
        {
            await _popupService.DisplayInformationPopup(
                LanguageService.Instance[LanguageKey.Transaction_CountFromList],
                LanguageService.Instance[LanguageKey.NoCountGroup_Text],
                LanguageService.Instance[LanguageKey.Cancel],
                true);
            return;
        }

        await _popupService.PushAsync<SelectCountGroupBottomsheetModel>(inputModel =>
        {
            // The bottom sheet receives the full list of groups as loaded, with no filtering here.
            inputModel.CollectionSourceOrginal = countGroups;
            inputModel.ResultsText = LanguageService.Instance[LanguageKey.Results];

        }, true);
    }

    /// <summary>
    /// Both access properties query the app state on every read, so their values follow permission
    /// changes without caching.
    /// </summary>
    public bool HasAccessToCountGroup => _appState.UserHasAccessTo(CashierOperation.CountGroup);
    public object HasAccessToCountItems => _appState.UserHasAccessTo(CashierOperation.CountList);
}
