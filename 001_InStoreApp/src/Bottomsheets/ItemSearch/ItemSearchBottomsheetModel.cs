/*
 * Backs a bottom sheet that searches items by text, shows the results in a chosen name order, and
 * lets the user open an item's details or add it to the transaction service. The search command
 * keeps the raw results as the original collection and shows a sorted copy. Changing the sort
 * selection re-sorts from that original list, but only when it is a List<ItemModel>. The sort
 * choices are built once in the constructor from the ItemsSortingOrder values other than None.
 * Clicking an item closes the sheet before the item is added.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Pages.ItemSearch;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.SearchItem;
using InStoreApp.Views.ItemDetailsPage;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;

namespace InStoreApp.Bottomsheets.ItemSearch;

public class ItemSearchBottomsheetModel : CollectionBottomSheetViewModel
{
    private readonly IAppState _appState;
    private readonly IItemDetailsService _itemDetailsService;
    private readonly ISearchItemService _searchItemService;
    private readonly IItemTransactionService _itemTransactionService;
    private readonly IPopupService _popupService;
    private DropdownItem _selectedSortingOption;
    private bool _isBusy;

    public ItemSearchBottomsheetModel(IAppState appState,
        IItemDetailsService itemDetailsService,
        ISearchItemService searchItemService,
        IItemTransactionService addService,
        IPopupService popupService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {
        _appState = appState;
        _itemDetailsService = itemDetailsService;
        _searchItemService = searchItemService;
        _itemTransactionService = addService;
        _popupService = popupService;

        // Each option's Data holds its enum value, which SelectedSortingOrder reads back. The
        // label key is "SortingOption_" plus the enum name, e.g. SortingOption_NameAscending.
        SortingOptions = Enum.GetValues<ItemsSortingOrder>().Where(x =>
            x != ItemsSortingOrder.None).Select(x => new DropdownItem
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
            // SetProperty returns false when the value is unchanged, so picking the same option
            // again skips the re-sort.
            if (!SetProperty(ref _selectedSortingOption, value))
            {
                return;
            }

            // Before any search there is no list to re-sort, so only the selection is stored.
            if (CollectionSourceOriginal is not List<ItemModel> source)
            {
                return;
            }

            CollectionDisplay = SortItems(source, SelectedSortingOrder).ToList();
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            SetProperty(ref _isBusy, value);
        }
    }

    /// <summary>
    /// With no selection, or with Data that is not an ItemsSortingOrder, this falls back to the
    /// enum's default value.
    /// </summary>
    private ItemsSortingOrder SelectedSortingOrder =>
        SelectedSortingOption?.Data is ItemsSortingOrder selectedSortingOption ? selectedSortingOption : default;

    public override string TitleText => LanguageService.Instance["AddItem"];
    public List<DropdownItem> SortingOptions { get; }

    private static IEnumerable<ItemModel> SortItems(IEnumerable<ItemModel> items, ItemsSortingOrder order)
    {
        // Both name orders compare case-insensitively under the current culture, so "apple" comes
        // before "Banana" when ascending. Any other order, such as None, keeps the items in their
        // search order.
        return order switch
        {
            ItemsSortingOrder.NameAscending => items.OrderBy(x => x.Name,
                StringComparer.CurrentCultureIgnoreCase),
            ItemsSortingOrder.NameDescending => items.OrderByDescending(x => x.Name,
                StringComparer.CurrentCultureIgnoreCase),
            _ => items
        };
    }
    
    /// <summary>
    /// A new command instance is built each time this property is read.
    /// </summary>
    public override AsyncCommand SearchCommand => new AsyncCommand(async () =>
    {
        // Blank search text is skipped and IsBusy stays unchanged.
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            return;
        }

        IsBusy = true;
        HasSearched = true;

        // The delay runs after IsBusy is set, so the busy state lasts at least 200 ms before the
        // search call starts.
        await Task.Delay(200);

        // A null result becomes an empty list, so the display is emptied instead of showing the
        // previous results.
        var items = await _searchItemService.SearchForItem(SearchText) ?? [];

        // The unsorted result is kept as the source for later re-sorts; setting it resets the
        // display, so the display is sorted afterwards with the current selection, which keeps the
        // chosen order on a re-search.
        CollectionSourceOriginal = items;
        CollectionDisplay = SortItems(items, SelectedSortingOrder).ToList();

        IsBusy = false;
    });

    public AsyncCommand<ItemModel> DetailsCommand => new AsyncCommand<ItemModel>(async item =>
    {
        if (item is null)
        {
            return;
        }

        // Details are fetched only when app state holds no base item or that item's identifiers do
        // not include the tapped item's identifier. Otherwise the details already in app state are
        // reused.
        if (_appState.ItemDetailsInfo.State?.BaseItem is null ||
            !ItemIdentifiersHelper.ContainsIdentifier(_appState.ItemDetailsInfo.State.BaseItem.ItemIdentifier, item.ItemIdentifier))
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _itemDetailsService.GetItemDetails(item.Id);
            });
        }

        // This push waits until any fetch above has finished, and it opens the details view with
        // its action button shown.
        await _popupService.PushAsync<ItemDetailsItemViewModel>(vm => vm.DisplayActionButton = true);
    });

    public override ICommand ItemClickCommand => new AsyncCommand<ItemModel>(async item =>
    {
        if (item is null)
        {
            return;
        }

        // The sheet is closed and awaited first, so the add runs only after it is gone.
        await _popupService.PopAsync();
        
        // Only the identifier, id, name, unit of measure and base ingredient quantity are carried
        // from the search result into the added item.
        await _itemTransactionService.Add(new SimpleItem(item.ItemIdentifier)
        {
            Id = item.Id,
            Name = item.Name,
            UnitOfMeasure = item.UnitOfMeasure,
            BaseIngredientQuantity = item.BaseIngredientQuantity
        });
    });
}
