using System.ComponentModel;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models;
using InStoreApp.Models.Cart;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Bottomsheets.ReasonActionCode;

/// <summary>
/// Sheet for adding an item, or changing a line, with a reason code, an action code and a
/// quantity. Opened by ItemTransactionService, which fills the codes and the item.
/// </summary>
public class ReasonActionCodeBottomsheetModel : BottomSheetPopupViewModel
{
    private readonly IItemTransactionService _itemTransactionService;
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;

    private SimpleItem _item = null!;
    private string _header = string.Empty;
    private List<ReasonCode> _reasonCodes = [];
    private List<ReasonCode> _actionCodes = [];
    private ReasonCode? _selectedReasonCode;
    private ReasonCode? _selectedActionCode;
    private bool _showActionCode;
    private ItemQuantity? _itemQuantity;
    private decimal? _sublvlQty;
    private decimal _availableStock;

    public ReasonActionCodeBottomsheetModel(IItemTransactionService itemTransactionService,
        IAppState appState,
        IPopupService popupService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {
        _itemTransactionService = itemTransactionService;
        _appState = appState;
        _popupService = popupService;
    }

    public SimpleItem Item
    {
        get => _item;
        set => SetProperty(ref _item, value);
    }

    public string Header
    {
        get => _header;
        set => SetProperty(ref _header, value);
    }

    public List<ReasonCode> ReasonCodes
    {
        get => _reasonCodes;
        set => SetProperty(ref _reasonCodes, value);
    }

    public List<ReasonCode> ActionCodes
    {
        get => _actionCodes;
        set => SetProperty(ref _actionCodes, value);
    }

    public bool ShowActionCode
    {
        get => _showActionCode;
        set
        {
            SetProperty(ref _showActionCode, value);
            OnPropertyChanged(nameof(GoNext));
        }
    }

    public TransactionType CurrentTransaction { get; set; }

    /// <summary>
    /// True when the sheet may be saved without any code chosen (internal transfer).
    /// </summary>
    public bool CodesNotNessesary { get; set; }

    /// <summary>
    /// Preselects the reason code with the same Id from ReasonCodes, which must be set first; a
    /// code no longer offered leaves nothing selected.
    /// </summary>
    public ReasonCode? ReasonCode
    {
        get => SelectedReasonCode;
        set => SelectedReasonCode = ReasonCodes.FirstOrDefault(x => x.Id == value?.Id);
    }

    /// <summary>
    /// Preselects the action code with the same Id from ActionCodes, which must be set first.
    /// </summary>
    public ReasonCode? ActionCode
    {
        get => SelectedActionCode;
        set => SelectedActionCode = ActionCodes.FirstOrDefault(x => x.Id == value?.Id);
    }

    public ReasonCode? SelectedReasonCode
    {
        get => _selectedReasonCode;
        set
        {
            SetProperty(ref _selectedReasonCode, value);
            OnPropertyChanged(nameof(GoNext));
        }
    }

    public ReasonCode? SelectedActionCode
    {
        get => _selectedActionCode;
        set
        {
            SetProperty(ref _selectedActionCode, value);
            OnPropertyChanged(nameof(GoNext));
        }
    }

    /// <summary>
    /// A new line starts at one unit of the item's own unit of measure; editing a line passes its
    /// quantity instead.
    /// </summary>
    public ItemQuantity ItemQuantity
    {
        get => _itemQuantity ??= CreateItemQuantity(new ItemQuantity
        {
            UnitOfMeasure = Item?.UnitOfMeasure ?? InStoreBackend.Contracts.Common.UnitOfMeasure.Piece,
            TransactionType = CurrentTransaction,
            NewQuantity = 1,
        });
        set => SetProperty(ref _itemQuantity, CreateItemQuantity(value));
    }

    /// <summary>
    /// Sub-units of the item's base ingredient quantity, used for breakage of such items.
    /// </summary>
    public decimal? SublvlQty
    {
        get => _sublvlQty;
        set => SetProperty(ref _sublvlQty, value);
    }

    /// <summary>
    /// Stock in the store before the adjustment; 0 for every type but stock adjustment.
    /// </summary>
    public decimal AvailableStock
    {
        get => _availableStock;
        set
        {
            SetProperty(ref _availableStock, value);
            OnPropertyChanged(nameof(NewAvailableStock));
        }
    }

    /// <summary>
    /// Stock after adjusting with the entered quantity: 10 in stock adjusted with -3 gives 7.
    /// </summary>
    public decimal NewAvailableStock => AvailableStock + ItemQuantity.NewQuantity;

    /// <summary>
    /// A reason code is needed, and an action code too when action codes are offered; internal
    /// transfer needs neither.
    /// </summary>
    public bool GoNext => CodesNotNessesary
        || (SelectedReasonCode is not null && (!ShowActionCode || SelectedActionCode is not null));

    public Command DecreaseCartLineQuantityCommand => new(() => ItemQuantity.NewQuantity--);

    public Command IncreaseCartLineQuantityCommand => new(() => ItemQuantity.NewQuantity++);

    public Command DecreaseSublvlQuantityCommand => new(() =>
    {
        // Amounts below one sub-unit are cleared to zero instead of going negative.
        SublvlQty = SublvlQty is null or < 1 ? 0 : SublvlQty - 1;
    });

    public Command IncreaseSublvlQuantityCommand => new(() => SublvlQty = (SublvlQty ?? 0) + 1);

    public AsyncCommand SaveLineCommand => new(async () =>
    {
        if (!GoNext)
            return;

        var quantity = ItemQuantity.NewQuantity;
        // Sub-units are added as a fraction of one whole unit: with BaseIngredientQuantity 12,
        // 2 units and 3 sub-units give 2.25.
        if (SublvlQty is > 0 && Item.BaseIngredientQuantity is { } baseQuantity && baseQuantity != 0)
        {
            if (SublvlQty > baseQuantity)
            {
                await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    LanguageService.Instance["SubUnitQuantity_ExceedsBaseIngredientQuantity"],
                    LanguageService.Instance["Ok"]);
                return;
            }

            quantity += SublvlQty.Value / baseQuantity;
        }

        // Kept so the next item of this transaction starts with the same codes.
        _appState.PreviousReasonAndActionCode.Set(new PreviousReasonAndActionCodeModel
        {
            PreviousReasonCode = SelectedReasonCode,
            PreviousActionCode = SelectedActionCode,
        });

        // The service adds the line and closes this sheet.
        await _popupService.LoadingIndicator(() => _itemTransactionService.AddItemWithReasonCodes(Item,
            SelectedReasonCode?.Id, quantity, CurrentTransaction, SelectedActionCode?.Id, AvailableStock));
    });

    private ItemQuantity CreateItemQuantity(ItemQuantity itemQuantity)
    {
        // The new stock value follows the typed quantity.
        itemQuantity.PropertyChanged += ItemQuantity_PropertyChanged;
        return itemQuantity;
    }

    private void ItemQuantity_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(NewAvailableStock));
    }
}
