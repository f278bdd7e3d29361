/*
 * Holds the shared view-model logic for cart transaction pages. It mirrors the app-wide cart state
 * into bindable properties, price totals and a selected, expanded line, and it builds the settings
 * bottom sheet. Initialize subscribes to cart state changes. Each compatible cart that is assigned
 * to Cart refreshes the displayed lines, runs the ProcesCart hook, recomputes the totals and
 * raises the header notifications. Subclasses choose which carts they accept through
 * IsCartCompatible and override the virtual commands, most of which do nothing here; Dispose drops
 * the subscription that Initialize creates.
 */
using System.Linq;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using LineSectionGroup = InStoreApp.Models.Cart.Section.LineSectionGroup;
using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Common;
using InStoreApp.Pages.Transaction.ItemTransaction;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.Language;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction;
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using InStoreApp.Resources.Styles;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Constants;

namespace InStoreApp.Pages.Transaction.Base.BaseTransaction;

public abstract class TransactionPageModel : ItemScannablePageModel, IInitialize, IDisposable
{
    private IList<CartLineModel> _displayedLines = null!;
    private LineSectionGroup _currentlySelectedLineGroup;
    public IDisposable CartSubscription = null!;
    public IDisposable KeyboardVisibilitySubscription = null!;
    private decimal _totalPrice;
    private decimal _totalPriceAfterPromotion;
    /// <summary>
    /// Static, so this flag is shared by every instance of every subclass: toggling the price
    /// display on one transaction page carries over to the others.
    /// </summary>
    private static bool _showTotal;
    /// <summary>
    /// Also static, so the busy state is shared across all transaction page models rather than kept
    /// per page.
    /// </summary>
    private static bool _isBusy;
    private CartModel _cart = null!;
    protected string _searchText = null!;
    protected bool _canGoNext;
    protected readonly IAppState _appState;
    protected readonly INavigationService _navigationService;
    protected readonly IPopupService _popupService;
    protected readonly IItemDetailsService _itemDetailsService;
    protected readonly IItemIdentifierResolver _itemIdentifierResolver;
    protected readonly IQuickActionsManager _quickActionsManager;
    protected readonly IItemTransactionService _itemAddition;
    private ItemCartLineModel? _selectedCartLine;

    /// <summary>
    /// The scanner-related services go to the base class, and the rest are kept in fields for the
    /// commands below.
    /// </summary>
    protected TransactionPageModel(TransactionPageDependencies dependencies)
        : base(dependencies.ScannerService, dependencies.NavigationService, dependencies.PopupService,
            dependencies.ItemDetailsService, dependencies.ItemIdentifierResolver)
    {
        _appState = dependencies.AppState;
        _navigationService = dependencies.NavigationService;
        _popupService = dependencies.PopupService;
        _itemDetailsService = dependencies.ItemDetailsService;
        _itemIdentifierResolver = dependencies.ItemIdentifierResolver;
        _quickActionsManager = dependencies.QuickActionsManager;
        _itemAddition = dependencies.ItemAddition;
    }

    public abstract bool IsCartCompatible(CartModel cart);

    public virtual string Title => LanguageService.Instance["Cart"];

    public virtual string Action => LanguageService.Instance["Action"];

    /// <summary>
    /// Falls back to the enum default when the app state holds no cart yet.
    /// </summary>
    public TransactionType TransactionType => _appState.Cart.State?.TransactionType ?? default;

    public virtual string SubTitle => string.Empty;

    public virtual string ChangeSection => string.Empty;

    public bool T { get; set; }

    public virtual string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public CartModel Cart
    {
        get => _cart;
        // SetProperty only reports a change for a different cart instance, so reassigning the same
        // cart skips the whole refresh below.
        set
        {
            if (SetProperty(ref _cart, value))
            {
                // The spread builds a new list, so DisplayedLines is a snapshot and its setter
                // always sees a new reference. It runs before the totals so that the selection is
                // checked against the new lines first.
                DisplayedLines = [.. Cart.Lines];
                // Subclass hook that runs after the lines are copied and before the totals are
                // computed; the base implementation is empty.
                ProcesCart();
                TotalPrice = CalculatePriceOfCart();
                TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Action));
                OnPropertyChanged(nameof(SubTitle));
                OnPropertyChanged(nameof(ChangeSection));
                OnPropertyChanged(nameof(CanGoNext));
            }
        }
    }

    public IList<CartLineModel> DisplayedLines
    {
        get => _displayedLines;
        set
        {
            if (!SetProperty(ref _displayedLines, value))
            {
                return;
            }

            // A selection whose line is gone from the new list is cleared, and that clearing
            // raises ExpandedCartLine. Otherwise ExpandedCartLine is raised directly, so the view
            // re-evaluates it against the new list either way.
            if (SelectedCartLine is not null && !DisplayedLines.Contains(SelectedCartLine))
            {
                SelectedCartLine = null;
            }
            else
            {
                OnPropertyChanged(nameof(ExpandedCartLine));
            }
        }
    }

    public virtual bool CanGoNext => Cart?.Lines.Count != 0;

    public virtual bool IsReasonCodeNeeded { get; set; }

    public virtual bool HasQtyPerShelf { get; set; }

    public decimal TotalPrice
    {
        get => _totalPrice;
        set => SetProperty(ref _totalPrice, value);
    }

    public decimal TotalPriceAfterPromotion
    {
        get => _totalPriceAfterPromotion;
        set => SetProperty(ref _totalPriceAfterPromotion, value);
    }

    public bool ShowTotal
    {
        get => _showTotal;
        set => SetProperty(ref _showTotal, value);
    }

    public bool IsBusy
    {
        get => _isBusy;
        set => SetProperty(ref _isBusy, value);
    }

    public IReadOnlyList<CartLineModel> CartLines => Cart.Lines;

    public ItemCartLineModel? SelectedCartLine
    {
        get => _selectedCartLine;
        // There is no equality check here, so every assignment raises ExpandedCartLine, even when
        // the same line is set again.
        set
        {
            _selectedCartLine = value;
            OnPropertyChanged(nameof(ExpandedCartLine));
        }
    }

    /// <summary>
    /// Non-null only when there is a selection and that line is flagged Expanded. A selected but
    /// collapsed line yields null.
    /// </summary>
    public CartLineModel? ExpandedCartLine => SelectedCartLine is { Expanded: true } ? SelectedCartLine : null;

    public LineSectionModel NotProcessed { get; set; } = null!;
    public LineSectionModel Processed { get; set; } = null!;
    public LineSectionModel All { get; set; } = null!;

    public LineSectionGroup CurrentlySelectedLineGroup
    {
        get => _currentlySelectedLineGroup;
        set => SetProperty(ref _currentlySelectedLineGroup, value);
    }

    /// <summary>
    /// Each command property returns a new instance on every read, so the bindings get whichever
    /// instance was current when they read it.
    /// </summary>
    public virtual ICommand FilterListByLineGroupCommand => new Command(() => { });

    public virtual ICommand ClearSearchCommand => new Command(() => { });

    public virtual ICommand SearchCommand => new Command(() => { });

    public virtual ICommand FinishCartCommand => new Command(() => { });

    public virtual ICommand CheckAllCartCommand => new Command(() => { });

    public AsyncCommand DeleteCartCommand => new(async () =>
    {
        // The previous reason and action code is reset only when the service reports that the cart
        // was actually deleted.
        var isDeleted = await _itemAddition.DeleteCartAndNavigateBack(TransactionType);
        if (isDeleted)
        {
            _appState.PreviousReasonAndActionCode?.Reset(null);
        }
    });

    public virtual AsyncCommand BackCommand => new(async () =>
    {
        await _navigationService.GoBack(animated: true);
    });

    /// <summary>
    /// Opens the actions sheet with the buttons built at this moment, so the price button text
    /// reflects the current ShowTotal.
    /// </summary>
    public ICommand SettingsCommand => new AsyncCommand(async () =>
    {
        _ = await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = SettingsButtons;
            actionModel.TitleText = Title;
        }, animate: true);
    });

    public virtual ICommand ChangeGroupCommand => new Command(() => { });

    public virtual ICommand AddOrRemoveAllCommand => new Command(() => { });

    public virtual AsyncCommand SearchForCommand => new(() => Task.CompletedTask);

    public virtual ICommand DeleteItemCommand => new Command(() => { });

    public virtual ICommand LineSettingsCommand => new Command(() => { });

    public virtual ICommand IncreaseCartLineQuantityCommand => new Command(() => { });

    public virtual ICommand DecreaseCartLineQuantityCommand => new Command(() => { });

    public virtual ICommand SetCartLineQuantityCommand => new Command(() =>
    {
        var keyboardVisibility = new KeyboardVisibility { IsKeyboardVisible = false };
        _appState.KeyboardVisibility.Set(keyboardVisibility);
    });

    public virtual ICommand SetQuantityOfLine => new Command(() => { });

    public virtual ICommand ExpandCommand => new AsyncCommand<CartLineModel>(async (cartLineModel) =>
    {
        await Task.Delay(100);
    });

    public virtual ICommand GoToDetailsCommand => new AsyncCommand<CartLineModel>((cartLineModel) =>
    {
        return Task.CompletedTask;
    });

    public virtual List<BottomSheetButtonModel> SettingsButtons => CreateSettingsButtons().ToList();

    public virtual string? TransactionPlaceholderText { get; set; }

    /// <summary>
    /// Yields up to three buttons in a fixed order: the optional quick-action button, then the
    /// price toggle for transaction types with prices, and the discard button last. The sequence is
    /// lazy and is only materialised by SettingsButtons.
    /// </summary>
    private IEnumerable<BottomSheetButtonModel> CreateSettingsButtons()
    {
        var quickActionButton = CreateQuickActionButton();
        if (quickActionButton != null)
        {
            yield return quickActionButton;
        }

        if (TransactionTypeGroups.TransactionWithPrice.Contains(TransactionType))
        {
            yield return new BottomSheetButtonModel
            {
                IconFont = "\uE24A",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = ShowTotal ? LanguageService.Instance["Transaction_HidePrice"] :
                                  LanguageService.Instance["Transaction_ShowPrice"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // When prices are shown, this base class only calls the UpdateCartLinePrices
                    // hook. When they are hidden, both totals are zeroed right away so the view
                    // stops showing stale amounts. The sheet is closed in both cases.
                    ShowTotal = !ShowTotal;
                    if (ShowTotal)
                    {
                        await UpdateCartLinePrices();
                    }
                    else
                    {
                        TotalPrice = 0;
                        TotalPriceAfterPromotion = 0;
                    }
                    await _popupService.PopAsync(true);
                })
            };
        }

        yield return new BottomSheetButtonModel
        {
            IconFont = "\uE14C",
            IconColor = Helpers.IsLightTheme() ? AppColors.ErrorInput : AppColors.ErrorInputDark,
            Text = LanguageService.Instance["DiscardTransaction"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Reuses the same delete path as DeleteCartCommand, so a successful discard also
                // resets the reason and action code before the sheet is popped.
                await DeleteCartCommand.ExecuteAsync();
                await _popupService.PopAsync(true);
            })
        };
    }

    /// <summary>
    /// If the transaction is already a quick action, this returns a remove button. If not, it
    /// returns an add button only while the user's quick-action list still has room, and it returns
    /// null when the list is full.
    /// </summary>
    protected BottomSheetButtonModel? CreateQuickActionButton()
    {
        bool isTransactionInQuickActions = _quickActionsManager.IsTransactionInUserQuickActions(TransactionType);

        if (isTransactionInQuickActions)
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["QuickActions_Remove"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.RemoveQuickAction(TransactionType);
                    await _popupService.PopAsync(true);
                })
            };
        }

        if (!_quickActionsManager.IsUserQuickActionsFull())
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["QuickActions_Add"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.AddQuickAction(TransactionType);
                    await _popupService.PopAsync(true);
                })
            };
        }
        
        return null;
    }

    public virtual void ProcesCart()
    {
    }

    public virtual void Initialize()
    {
        // Disposing any earlier subscription first keeps repeated Initialize calls from stacking
        // handlers that would each process every cart change.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            var cart = state.State;
            // Null carts and carts that the subclass rejects are ignored, which leaves the current
            // Cart and its bindings unchanged.
            if (cart is null || IsCartCompatible(cart) == false)
            {
                return;
            }

            Cart = cart;
            if (Cart.LastUpdatedLineId is { } lastUpdatedLineId)
            {
                var lineToSelect = Cart.Lines.First(x => x.Id == Cart.LastUpdatedLineId);
                // The line is marked expanded before it is selected, so the selection raises
                // ExpandedCartLine with it. A non-item line clears the selection yet is still marked
                // expanded, so ExpandedCartLine stays null for it.
                lineToSelect.Expanded = true;
                SelectedCartLine = lineToSelect as ItemCartLineModel;
            }

            // These notifications are raised even when Cart was not replaced, so a cart whose
            // lines changed in place still refreshes the list bindings.
            OnPropertyChanged(nameof(CartLines));
            OnPropertyChanged(nameof(DisplayedLines));
            OnPropertyChanged(nameof(Title));
        });
    }

    public Command HideKeyboardCommand => new(() =>
    {
        if (SelectedCartLine is not null)
        {
            // A pending quantity edit on the selected line is committed before the keyboard is
            // hidden. The base SetCartLineQuantityCommand ignores its parameter and only hides the
            // keyboard.
            SetCartLineQuantityCommand.Execute(SelectedCartLine);
        }

        var keyboardVisibility = new KeyboardVisibility { IsKeyboardVisible = false };
        _appState.KeyboardVisibility.Set(keyboardVisibility);
    });

    public virtual void Dispose()
    {
        // Releases the cart subscription so cart state changes no longer reach this model.
        CartSubscription?.Dispose();
    }

    public decimal CalculatePriceOfCart()
    {
        // Returns 0 unless the transaction type carries prices and the prices are shown. For
        // example, item lines priced 2.50 with quantity 4 and unpriced with quantity 3 give 2.50 ×
        // 4 + 0 × 3 = 10.00. Non-item lines are skipped.
        if (!TransactionTypeGroups.TransactionWithPrice.Contains(TransactionType) || !ShowTotal)
        {
            return 0;
        }
        return Cart!.Lines.OfType<ItemCartLineModel>().Sum(x => x.Price.GetValueOrDefault() * x.Quantity.Quantity);
    }

    public decimal CalculatePromotionPriceOfCart()
    {
        if (!TransactionTypeGroups.TransactionWithPromotionPrice.Contains(TransactionType) || !ShowTotal)
        {
            return 0;
        }

        var itemLines = Cart!.Lines.OfType<ItemCartLineModel>();

        // A promotion total is produced only when at least one item line has a positive promotion
        // price; otherwise the result is 0. Lines without a promotion price use their regular
        // price, so price 3 and promotion 2 at quantity 2 plus price 5 at quantity 1 gives 4 + 5 =
        // 9.
        if (itemLines.Any(x => x.PromotionPrice > 0))
        {
            return itemLines.Sum(x => (x.PromotionPrice ?? x.Price.GetValueOrDefault()) * x.Quantity.Quantity);
        }
        
        return 0;
    }

    /// <summary>
    /// Hook that the price toggle awaits when prices become visible. The base version completes
    /// immediately without changing any prices.
    /// </summary>
    public virtual async Task UpdateCartLinePrices()
    {
        await Task.CompletedTask;
    }
}
