using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Models.TransactionButtons;
using InStoreApp.Pages.Common;
using InStoreApp.Pages.Create;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.SearchItem;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Views.Header;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LibMobileMaui.Controls;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Pages.ItemSearch;
using InStoreApp.Services.ItemCode;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.Home;

/// <summary>
/// Backs the home page. On top of the scanning behavior from its base it offers item search, a link
/// to the full transaction list, and the user's quick action buttons. OnAppearing runs the base
/// scanner subscription, clears earlier search results and raises change notifications so the quick
/// actions are rebuilt. Those buttons come from the quick actions manager and the transaction
/// button factory.
/// </summary>
public class HomePageModel : ItemScannablePageModel
{
    private readonly ISearchItemService _searchItemService;
    private readonly IQuickActionsManager _quickActionsManager;
    private readonly ITransactionButtonsFactory _transactionButtonsFactory;
    /// <summary>
    /// Kept here as well because the base class holds its navigation service privately.
    /// </summary>
    private readonly INavigationService _navigationService;

    public HomePageModel(
        IScannerService scanner,
        ISearchItemService searchItemService,
        INavigationService navigationService,
        IItemDetailsService itemDetailsService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ITransactionButtonsFactory transactionButtonsFactory,
        HomeHeaderViewModel homeHeaderViewModel,
        IItemIdentifierResolver itemIdentifierResolver) : base(
        scanner,
        navigationService,
        popupService,
        itemDetailsService,
        itemIdentifierResolver)
    {
        _searchItemService = searchItemService;
        _quickActionsManager = quickActionsManager;
        _transactionButtonsFactory = transactionButtonsFactory;
        _navigationService = navigationService;
        HomeHeaderViewModel = homeHeaderViewModel;
    }

    public HomeHeaderViewModel HomeHeaderViewModel { get; }

    /// <summary>
    /// Builds the full quick action collection just to test whether it has any element.
    /// </summary>
    public bool HasQuickActions => QuickActionButtons.Any();

    /// <summary>
    /// Rebuilt on each read. Each stored quick action group becomes a fresh button. The buttons are
    /// then sorted by their position in the list from GetAll, and that list is rebuilt for every
    /// key. A button that IndexOf does not find in that list gets -1 and sorts first.
    /// </summary>
    public ObservableCollection<TransactionButtonModel> QuickActionButtons
    {
        get
        {
            var result = new ObservableCollection<TransactionButtonModel>();

            foreach (var button in this._quickActionsManager.QuickActions.Select(this._transactionButtonsFactory.Create)
                                         .OrderBy(x => this._transactionButtonsFactory.GetAll().ToList().IndexOf(x)))
            {
                result.Add(button);
            }

            return result;
        }
    }

    /// <summary>
    /// A new command is created on each read. It opens the home item search page.
    /// </summary>
    public ICommand OpenItemSearchCommand => new AsyncCommand(async () =>
    {
        await _navigationService.NavigateTo<HomeItemSearchPageModel>(null, true);
    });

    public ICommand ViewAllTransactionsCommand => new Command(() =>
    {
        // Switches the tab bar to the create tab, where every permitted transaction is listed.
        TabsViewModel.GoToTab<CreatePageModel>(true);
    });

    public override void OnAppearing()
    {
        // The base call has to stay here, because it subscribes to hardware scans for this page.
        base.OnAppearing();
        // Search results from an earlier visit are cleared each time the page appears.
        _searchItemService.ClearSearchResults();
        // The quick actions may have changed in a transaction's settings meanwhile.
        OnPropertyChanged(nameof(QuickActionButtons));
        OnPropertyChanged(nameof(HasQuickActions));
    }
}
