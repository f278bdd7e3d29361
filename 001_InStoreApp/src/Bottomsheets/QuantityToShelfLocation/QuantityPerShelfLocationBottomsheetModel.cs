using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.ItemTransaction.CountList;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Bottomsheets.QuantityToShelfLocation;

/// <summary>
/// Sheet for counting an item that sits on more than one shelf: one quantity per shelf location,
/// saved as their sum to the count group or count list.
/// </summary>
public class QuantityPerShelfLocationBottomsheetModel : BottomSheetPopupViewModel
{
    private readonly ICountGroupService _countGroupService;
    private readonly ICountListService _countListService;
    private readonly IStockInfoService _stockInfoService;
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;

    private SimpleItem _item = null!;
    private List<QuantityPerShelfLocation> _shelvesQuantity = [];
    private bool _canSave;

    public QuantityPerShelfLocationBottomsheetModel(ICountGroupService countGroupService,
        ICountListService countListService,
        IStockInfoService stockInfoService,
        IAppState appState,
        IPopupService popupService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {
        _countGroupService = countGroupService;
        _countListService = countListService;
        _stockInfoService = stockInfoService;
        _appState = appState;
        _popupService = popupService;
    }

    public bool IsCountGroup { get; set; }

    /// <summary>
    /// The total counted before the sheet opened.
    /// </summary>
    public decimal PrevQuantity { get; set; }

    /// <summary>
    /// The scan that opened the sheet, if it was opened by a scan.
    /// </summary>
    public string? ScannedText { get; set; }

    public QuantityPerShelfLocation? CurrentlyFocusedShelfQuantity { get; set; }

    public SimpleItem Item
    {
        get => _item;
        set
        {
            _item = value;
            OnPropertyChanged();
            // Not awaited, so AvailableStock shows 0 until the stock lookup returns.
            GetStockForItem(value.Id).SafeFireAndForget();
        }
    }

    public List<QuantityPerShelfLocation> ShelvesQuantity
    {
        get => _shelvesQuantity;
        set
        {
            SetProperty(ref _shelvesQuantity, value);
            CheckSave();
        }
    }

    /// <summary>
    /// Empty shelves count as 0: shelves of 2, empty and 3 give 5.
    /// </summary>
    public decimal TotalQuantity => ShelvesQuantity.Sum(x => x.ItemQuantity ?? 0);

    public decimal AvailableStock { get; private set; }

    public bool CanSave
    {
        get => _canSave;
        private set => SetProperty(ref _canSave, value);
    }

    /// <summary>
    /// Typed quantities do not raise a change of the total, so the view calls this when an entry
    /// gains or loses focus. Saving needs at least one shelf with a quantity.
    /// </summary>
    public void CheckSave()
    {
        CanSave = ShelvesQuantity.Any(x => x.ItemQuantity.HasValue);
        OnPropertyChanged(nameof(TotalQuantity));
    }

    public Command DecreaseCartLineQuantityCommand => new(parameter =>
    {
        if (parameter is not QuantityPerShelfLocation shelfQuantity)
            return;

        // Never goes below zero: 0.5 drops straight to 0.
        shelfQuantity.ItemQuantity = Math.Max((shelfQuantity.ItemQuantity ?? 0) - 1, 0);
        CheckSave();
    });

    public Command IncreaseCartLineQuantityCommand => new(parameter =>
    {
        if (parameter is not QuantityPerShelfLocation shelfQuantity)
            return;

        shelfQuantity.ItemQuantity = (shelfQuantity.ItemQuantity ?? 0) + 1;
        CheckSave();
    });

    public AsyncCommand SaveLineCommand => new(async () =>
    {
        if (!CanSave)
            return;

        // The total is sent with the quantities per shelf; shelves left empty are sent as 0.
        ShelvesQuantity.ForEach(x => x.ItemQuantity ??= 0);

        await _popupService.LoadingIndicator(async () =>
        {
            if (IsCountGroup)
            {
                await _countGroupService.AddItemToCountGroupCart(Item, TotalQuantity, ShelvesQuantity, counted: true, availableStock: AvailableStock);
            }
            else
            {
                await _countListService.AddItemToCountList(Item, TotalQuantity, ShelvesQuantity, AvailableStock);
            }
        });

        await _popupService.PopAllAsync(true);
    });

    private async Task GetStockForItem(long itemId)
    {
        var result = await _stockInfoService.GetItemStock(itemId, _appState.CurrentStore.State!.StoreNumber);
        // A missing stock figure is shown and saved as zero.
        AvailableStock = result?.Stock ?? 0;
        OnPropertyChanged(nameof(AvailableStock));
    }
}
