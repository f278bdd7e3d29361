using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Pages.Common;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.SearchItem;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemSearch;

/// <summary>
/// Shared part of the item search pages: the search text, the results held in app state, and the
/// scanner of ItemScannablePageModel. Going back and picking a result are left to each variant.
/// </summary>
public abstract class BaseItemSearchPageModel : ItemScannablePageModel
{
    private readonly ISearchItemService _searchItemService;
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private string _searchText = string.Empty;

    protected BaseItemSearchPageModel(
        ISearchItemService searchItemService,
        IAppState appState,
        IScannerService scanner,
        IPopupService popupService,
        INavigationService navigationService,
        IItemDetailsService itemDetailsService,
        IItemIdentifierResolver itemIdentifierResolver)
        : base(scanner, navigationService, popupService, itemDetailsService, itemIdentifierResolver)
    {
        _searchItemService = searchItemService;
        _appState = appState;
        _popupService = popupService;
    }

    public string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    /// <summary>
    /// The search service writes its results to app state, so the list is read from there and
    /// shows the last search until the results are cleared.
    /// </summary>
    public List<ItemModel> SearchResults => _appState.SearchResults.State ?? [];

    /// <summary>
    /// Blank search text does nothing. A new command is built on every read.
    /// </summary>
    public AsyncCommand SearchCommand => new(async () =>
    {
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            return;
        }

        await _popupService.LoadingIndicator(_searchItemService.SearchForItem(SearchText), 150);
        OnPropertyChanged(nameof(SearchResults));
    });

    public ICommand ClearSearchCommand => new Command(() =>
    {
        _searchItemService.ClearSearchResults();
        OnPropertyChanged(nameof(SearchResults));
    });

    public abstract AsyncCommand GoBackCommand { get; }

    public abstract AsyncCommand<ItemModel?> SelectItemCommand { get; }
}
