/*
 * A bottom sheet view model for entering a count as whole units plus a sub-unit amount, where the
 * sub-units are a share of Item.BaseIngredientQuantity. Setting Item starts a background stock
 * lookup that fills AvailableStock. OnAppearing splits a fractional MainQty that is already set
 * into whole units and sub-units. SaveLineCommand joins them again, checks the sub-unit part, and
 * adds the line to the count group cart or to the count list, depending on IsCountGroup. It then
 * closes every popup.
 */
using System.Globalization;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.Language;

namespace InStoreApp.Bottomsheets.SubUnitQty;

using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.NavigationService;

internal class SubUnitQtyBottomsheetModel: BottomSheetPopupViewModel, IAwaitablePopup, IPageLifecycleAware
{
    private readonly ICountGroupService _countGroupService;
    private readonly ICountListService _countListService;
    private readonly IStockInfoService _stockInfoService;
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;

    private SimpleItem _item;
    /// <summary>
    /// Chooses on save whether the line goes to the count group cart or to the count list.
    /// </summary>
    public bool IsCountGroup;
    
    public SubUnitQtyBottomsheetModel(ICountGroupService countGroupService,
        ICountListService countListService,
        IPopupService popupService,
        ILibConfig libConfig,
        IStockInfoService stockInfoService,
        IAppState appState) : base(popupService, libConfig)
    {
        _countGroupService = countGroupService;
        _countListService = countListService;
        _stockInfoService = stockInfoService;
        _appState = appState;
        _popupService = popupService;
    }

    public string Header => Item?.Name ?? string.Empty;

    private decimal? _mainQty;
    private decimal? _sublvlQty;

    public decimal TotalQuantity
    {
        get
        {
            // Sub-units turn into a fraction of one unit, so MainQty 2, SublvlQty 3 and base 6
            // give 2.5. Whenever SublvlQty has a value, Item.BaseIngredientQuantity is read with
            // .Value, so it must be set at that point.
            return (MainQty ?? 0) + ((SublvlQty.HasValue ? SublvlQty.Value / Item.BaseIngredientQuantity.Value : 0));
        }
    }

    public SimpleItem Item
    {
        get => _item;
        set
        {
            _item = value;
            OnPropertyChanged(nameof(Header));
            // The lookup is not awaited, so AvailableStock may still be 0 until it finishes and
            // raises its own change notification.
            GetStockForItem(Item.Id).SafeFireAndForget();
        }
    }

    public decimal? MainQty
    {
        get => _mainQty;
        set
        {
            SetProperty(ref _mainQty, value);
            OnPropertyChanged(nameof(CanSave));
            OnPropertyChanged(nameof(TotalQuantity));
        }
    }
    public decimal? SublvlQty
    {
        get => _sublvlQty;
        set
        {
            SetProperty(ref _sublvlQty, value);
            OnPropertyChanged(nameof(CanSave));
            OnPropertyChanged(nameof(TotalQuantity));
        }
    }
    
    /// <summary>
    /// Filled by GetStockForItem and handed to the cart or count list on save.
    /// </summary>
    public decimal AvailableStock { get; set; } = 0;

    /// <summary>
    /// Saving needs a quantity in at least one of the two fields; 0 counts as a quantity.
    /// </summary>
    public bool CanSave => MainQty.HasValue || SublvlQty.HasValue;

    public Command DecreaseCartLineQuantityCommand => new Command(() =>
    {
        var decreaseQty = 1;
        // Stops at 0 instead of going negative, so a MainQty of 1 or of 0.5 both drop to 0.
        if (MainQty == null || MainQty - decreaseQty <= 0)
        {
            MainQty = 0;
            return;
        }

        MainQty--;
    });

    public Command IncreaseCartLineQuantityCommand => new Command(() =>        
    {
        // An empty field counts as 0, so the first tap gives 1.
        if (MainQty == null)
        {
            MainQty = 0;
        }


        MainQty++;
    });  
    
    public Command IncreaseSublvlQuantityCommand => new Command(() =>        
    {
        if (SublvlQty == null)
        {
            SublvlQty = 0;
        }


        SublvlQty++;
    });  
    
    public Command DecreaseSublvlQuantityCommand => new Command(() =>
    {
        var decreaseQty = 1;
        // Values below 1, such as 0.4, are clamped to 0 instead of becoming negative.
        if (SublvlQty == null || SublvlQty < decreaseQty)
        {
            SublvlQty = 0;
            return;
        }

        SublvlQty--;
    });

    public AsyncCommand SaveLineCommand => new AsyncCommand(async () =>
    {
        var finalQty = MainQty ?? 0;
        // When there is no usable base quantity or no sub-unit value, only MainQty is saved and
        // the sub-unit field is ignored.
        if (Item.BaseIngredientQuantity == null || Item.BaseIngredientQuantity == 0 || SublvlQty == null)
        {
            
        }
        else if (SublvlQty > Item.BaseIngredientQuantity)
        {
            // A sub-unit amount equal to the base quantity is still accepted and adds exactly one
            // unit.
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                LanguageService.Instance["SubUnitQuantity_ExceedsBaseIngredientQuantity"],
                LanguageService.Instance["Ok"]);
            return;
        }
        else if (SublvlQty < 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                LanguageService.Instance["ApiError_NegativQuantity_Description"],
                LanguageService.Instance["Ok"]);
            return;
        }
        else
        {
            // With MainQty 1, SublvlQty 250 and base 1000, the result is 1 + 0.25 = 1.25.
            finalQty = finalQty + (SublvlQty.Value / Item.BaseIngredientQuantity.Value);
        }
        
        if (IsCountGroup == true)
        {
            // Count group entries are marked as counted and receive the stock figure shown on this
            // sheet.
            await _countGroupService.AddItemToCountGroupCart(Item, finalQty, counted: true, availableStock: AvailableStock);
        }
        else
        {
            await _countListService.AddItemToCountList(Item, finalQty, availableStock: AvailableStock);
        }
        await _popupService.PopAllAsync(true);
    });

    public TaskCompletionSource<object?> AwaitResult { get; set; }

    public async Task GetStockForItem(long itemId)
    {
        // A matching line in a count group cart gives the stock figure first, so no service call
        // is needed.
        var currentCart = _appState.Cart.State;

        decimal? qty = null;
        if (currentCart is CountGroupCartModel cartModel)
        {
            qty = cartModel.Lines.FirstOrDefault(x => x.Item?.Id == itemId)?.InStock;
        }

        if (qty == null)
        {
            // Used as a fallback when the cart is not a count group cart or holds no line for this
            // item, and looks up the current store.
            var result = await _stockInfoService.GetItemStock(itemId, _appState.CurrentStore.State.StoreNumber);
            qty = result?.Stock;
        }
        // A missing stock result is shown as 0.
        AvailableStock = qty ?? 0;
        OnPropertyChanged(nameof(AvailableStock));
    }

    public void OnAppearing()
    {
        // Only acts when the item has a base quantity and MainQty is already set; an empty MainQty
        // is left untouched.
        if (Item.BaseIngredientQuantity.HasValue)
        {
            if (MainQty.HasValue)
            {
                // With MainQty 2.25 and base 1000, this gives 2 whole units, a fraction of 0.25
                // and SublvlQty 250.
                var fullIngredient = Math.Floor(MainQty ?? 0);
                var fraction = (MainQty ?? 0) - fullIngredient;
                MainQty = fullIngredient;
                // Formatting with G29 and parsing back removes trailing decimal zeros, so the
                // field shows 250 rather than 250.00.
                SublvlQty = decimal.Parse((fraction * (Item.BaseIngredientQuantity.Value)).ToString("G29", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
        }
    }

    public void OnDisappearing()
    {
    }
}
