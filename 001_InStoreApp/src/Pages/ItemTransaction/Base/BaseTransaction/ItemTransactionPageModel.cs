/*
 * Base view model for cart-based item transaction pages. Initialize subscribes to the cart state
 * in app state and takes a cart only when the subclass's IsCartCompatible accepts it. The Cart
 * setter then refreshes DisplayedLines, runs the ProcesCart hook and recomputes TotalPrice. A
 * scanned code is resolved to an item, by sales code or by direct lookup, and passed through
 * AddItemCommand. SelectedCartLine and ExpandedCartLine track which line is open. The settings
 * bottom sheet offers quick-action, price and cancel buttons. Most commands are empty virtual
 * placeholders for subclasses, and Dispose ends the cart subscription.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Bottomsheets.ItemSearch;
using InStoreApp.Infrastructure.InstoreConstants;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Cart.Section;
using InStoreApp.Pages.Common;
using InStoreApp.Pages.ItemDetails;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.Navigation;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;

namespace InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;

public abstract class ItemTransactionPageModel
    : ItemScannablePageModel,
        IInitialize,
        IDisposable
{
    #region Fields

    private ItemTransactionPageDependencies _dependencies;
    /// <summary>
    /// Holds the cart-state subscription; Initialize replaces it and Dispose releases it.
    /// </summary>
    public IDisposable CartSubscription;
    private IList<ItemCartLineModel> _displayedLines;
    private LineSectionGroup _currentlySelectedLineGroup;
    /// <summary>
    /// Static, so keyboard visibility is shared by every instance of every subclass, not kept per
    /// page.
    /// </summary>
    private static bool _isKeyboardVisible;
    private decimal _totalPrice;
    /// <summary>
    /// Static as well: toggling the price display on one transaction page affects every other
    /// instance.
    /// </summary>
    private static bool _showTotal;
    private ItemCartModel _cart;
    protected string _searchText;
    protected bool _canGoNext;
    protected readonly IAppState _appState;
    protected readonly INavigationService _navigationService;
    protected readonly IPopupService _popupService;
    protected readonly IItemDetailsService _itemDetailsService;
    protected readonly IItemIdentifierResolver _itemIdentifierResolver;
    protected readonly IQuickActionsManager _quickActionsManager;
    protected readonly IItemTransactionService _itemAddition;
    protected bool _isReasonCodeNeeded;
    private ItemCartLineModel _selectedCartLine;
    #endregion

    #region Abstract
    /// <summary>
    /// Filters incoming cart states; returning false leaves the current Cart untouched.
    /// </summary>
    public abstract bool IsCartCompatible(ItemCartModel cart);
    public virtual string Title => LanguageService.Instance["Cart"];
    public virtual string Action => LanguageService.Instance["Action"];
    public virtual string SubTitle => string.Empty;
    public virtual string ChangeSection => string.Empty;
    #endregion

    #region Properties

    /// <summary>
    /// Falls back to None when app state holds no cart.
    /// </summary>
    public TransactionType Transactiontype => _appState.Cart.State?.TransactionType ?? TransactionType.None;
    public bool T { get; set; }

    public virtual string SearchText
    {
        get => _searchText;
        set => SetProperty(ref _searchText, value);
    }

    public ItemCartModel Cart
    {
        get => _cart;
        set
        {
            // Work runs only when SetProperty reports a change. DisplayedLines is set before
            // ProcesCart so overrides see the new lines, and the total is computed last. Cart must
            // not be set to null, since Cart.Lines is read at once.
            if (SetProperty(ref _cart, value))
            {
                DisplayedLines = Cart.Lines.ToList();

                ProcesCart();
                TotalPrice = CalculatePriceOfCart();
            }
        }
    }

    public IList<ItemCartLineModel> DisplayedLines
    {
        get => _displayedLines;
        set
        {
            if (SetProperty(ref _displayedLines, value))
            {
                // A selection whose line is gone from the new list is dropped. Otherwise
                // ExpandedCartLine is re-raised so bindings pick up the new list.
                if (SelectedCartLine != null && !DisplayedLines.Contains(SelectedCartLine))
                {
                    SelectedCartLine = null;
                }
                else
                {
                    OnPropertyChanged(nameof(ExpandedCartLine));
                }
            }
        }
    }

    public virtual bool CanGoNext
    {
        get => _canGoNext;
        set => SetProperty(ref _canGoNext, value);
    }

    public virtual bool IsReasonCodeNeeded { get; set; }

    public decimal TotalPrice
    {
        get => _totalPrice;
        set => SetProperty(ref _totalPrice, value);
    }

    public bool ShowTotal
    {
        get => _showTotal;
        set => SetProperty(ref _showTotal, value);
    }

    /// <summary>
    /// Reads through Cart, so Cart must be set before this is bound.
    /// </summary>
    public IReadOnlyList<ItemCartLineModel> CartLines => Cart.Lines;

    public bool IsKeyboardVisible
    {
        get => _isKeyboardVisible;
        set
        {
            SetProperty(ref _isKeyboardVisible, value);
            // Tested after the assignment and regardless of SetProperty's result, so setting false
            // always sends the unfocus message, even if already false.
            if (!_isKeyboardVisible)
            {
                WeakReferenceMessenger.Default.Send(new NoUnderlineEntryUnfocusMessage());
            }
        }
    }

    public ItemCartLineModel SelectedCartLine
    {
        get => _selectedCartLine;
        set
        {
            // Only ExpandedCartLine is notified; views observe the selection through it.
            _selectedCartLine = value;
            OnPropertyChanged(nameof(ExpandedCartLine));
        }
    }

    /// <summary>
    /// Non-null only while the selected line is also expanded, so collapsing a line hides it here
    /// while it stays selected.
    /// </summary>
    public ItemCartLineModel ExpandedCartLine => SelectedCartLine?.Expanded == true ? SelectedCartLine:null;
    #endregion


    #region Sections

    public LineSectionModel NotProcessed { get; set; }
    public LineSectionModel Processed { get; set; }
    public LineSectionModel All { get; set; }

    public LineSectionGroup CurrentlySelectedLineGroup
    {
        get => _currentlySelectedLineGroup;
        set => SetProperty(ref _currentlySelectedLineGroup, value);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Expression-bodied, so each read creates a new command instance; subclasses override these to
    /// supply behaviour.
    /// </summary>
    public virtual ICommand FilterListByLineGroupCommand => new Command(() => { });
    public virtual ICommand ClearSearchCommand => new Command(() => { });
    public virtual ICommand SearchCommand => new Command(() => { });
    public virtual ICommand FinishCartCommand => new Command(() => { });
    public virtual ICommand CheckAllCartCommand => new Command(() => { });
    public virtual AsyncCommand DeleteCartCommand => new AsyncCommand(() => Task.CompletedTask);

    public virtual AsyncCommand<SimpleItem> AddItemCommand =>
        new AsyncCommand<SimpleItem>(async (item) =>
    {
        // A null item, e.g. from an empty command parameter, is ignored.
        if (item == null)
        {
            return;
        }
        await _dependencies.ItemAddition.Add(item);
    });

    public virtual AsyncCommand BackCommand => new AsyncCommand(async () =>
    {
        await _navigationService.GoBack(true);
    });
    public virtual ICommand SettingsCommand => new AsyncCommand(async () =>
    {
        // SettingsButtons is read when the sheet opens, so labels reflect the current ShowTotal
        // and quick-action state.
        await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
        {
            actionModel.ActionButtons = SettingsButtons;
        });
    });
    public virtual ICommand ChangeGroupCommand => new Command(() => { });
    public virtual ICommand AddOrRemoveAllCommand => new Command(() => { });

    public virtual ICommand DeleteItemCommand => new Command(() => { });

    public virtual ICommand ItemSettingsCommand => new Command(() => { });

    public virtual ICommand IncreaseCartLineQuantityCommand => new Command(() => { });

    public virtual ICommand DecreaseCartLineQuantityCommand => new Command(() => { });

    public virtual ICommand SetCartLineQuantityCommand => new Command(() =>
    {
        IsKeyboardVisible = false;
    });
    public virtual ICommand SetReasonCodesCommand => new Command(() => { });

    #endregion

    #region Entry Commands
    public AsyncCommand SearchForItemCommand => new AsyncCommand(async () =>
    {
        await _popupService.PushAsync<ItemSearchBottomsheetModel>((pageModel) =>
        {
            pageModel.ResultsText = LanguageService.Instance["Results"];
            // Defaults to the first sorting option, so SortingOptions must not be empty.
            pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
        });
    });
    public AsyncCommand<ItemCartLineModel> GoToItemDetailsCommand =>
        new AsyncCommand<ItemCartLineModel>(async (cartLineModel) =>
    {
        if (cartLineModel == null)
        {
            return;
        }

        // Fetches details under the loading indicator. On success it closes the popup and
        // navigates; on a null result it shows an error popup instead.
        await _popupService.LoadingIndicator(async () =>
        {
            var itemDetails = await _itemDetailsService.GetItemDetails(cartLineModel.Item.Id);
            if (itemDetails != null)
            {
                // The navigation is queued on the main thread rather than awaited, so the loading
                // indicator can finish before the navigation runs.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await _popupService.PopAsync(true);
                    await _navigationService.NavigateTo<ItemDetailsPageModel>();

                });
            }
            else
            {
                await _popupService.DisplayInformationPopup(
                    LanguageService.Instance["Error"],
                    LanguageService.Instance["ErrorItemDetails"],
                    LanguageService.Instance["Ok"]);
            }
        });
        
    });
    #endregion

    #region Event Commands
    public virtual ICommand ExpandCommand => new Command<ItemCartLineModel>(cartLineModel =>
    {
        if (cartLineModel == null)
        {
            return;
        }
        // The toggle happens first in both branches; only the selection handling differs.
        cartLineModel.Expanded = !cartLineModel.Expanded;

        if (IsKeyboardVisible)
        {
            // While typing, the tap just commits the quantity and closes the keyboard; the
            // selection stays unchanged.
            HideKeyboardCommand.Execute(null);
        }
        else
        {
            // Collapses the previously open line so only one stays expanded. Example: A is
            // selected and expanded, B is tapped: A.Expanded becomes false, B becomes true, and B
            // is selected. Tapping B again collapses it, and ExpandedCartLine becomes null.
            if (SelectedCartLine != null && SelectedCartLine != cartLineModel)
            {
                SelectedCartLine.Expanded = false;
            }

            SelectedCartLine = cartLineModel;
        }
    });
    #endregion

    #region Bottomsheet
    /// <summary>
    /// Rebuilt on every read, so the buttons follow the current state.
    /// </summary>
    public virtual List<BottomSheetButtonModel> SettingsButtons => CreateSettingsButtons().ToList();
    #endregion

    public virtual void Initialize()
    {
        // Drops any earlier subscription so repeated Initialize calls do not stack handlers.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // States that are not an ItemCartModel, including null, are ignored.
            if (state.State is not ItemCartModel itemCart)
            {
                return;
            }

            if (!IsCartCompatible(itemCart))
            {
                return;
            }
            Cart = itemCart;
            // Raised even when the Cart setter found no change, so CartLines bindings still
            // re-read.
            OnPropertyChanged(nameof(CartLines));
        });
    }

    public virtual void Dispose()
    {
        CartSubscription?.Dispose();
    }


    /// <summary>
    /// Builds a one-button sheet for a specific line that runs the same item-details flow as
    /// GoToItemDetailsCommand.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        return new List<BottomSheetButtonModel>()
        {
            new BottomSheetButtonModel
            {
                IconFont = "\uE9A9",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = Resources.AppResources.ViewItemDetails,
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _popupService.LoadingIndicator(async () =>
                    {
                        var itemDetails = await _itemDetailsService.GetItemDetails(cartLineModel.Item.Id);
                        if (itemDetails != null)
                        {
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                await _popupService.PopAsync(true);
                                await _navigationService.NavigateTo<ItemDetailsPageModel>();

                            });
                        }
                        else
                        {
                            await _popupService.DisplayInformationPopup(
                                LanguageService.Instance["Error"],
                                LanguageService.Instance["ErrorItemDetails"],
                                LanguageService.Instance["Ok"]);
                        }
                    });
                })
            }
        };
    }


    public virtual string TransactionPlaceholderText { get; set; }


    /// <summary>
    /// Yields buttons in a fixed order: the quick-action button if one applies, the price toggle
    /// only for types in TransactionWithPrice, and the cancel button last.
    /// </summary>
    private IEnumerable<BottomSheetButtonModel> CreateSettingsButtons()
    {
        var quickActionButton = CreateQuickActionButton();
        if (quickActionButton != null)
        {
            yield return quickActionButton;
        }
        if (InstoreConstants.TransactionWithPrice.Contains(Transactiontype))
        {
            // The label names the opposite of the current state: Hide while prices are shown.
            var showText = ShowTotal ? LanguageService.Instance["Transaction_HidePrice"]:
                LanguageService.Instance["Transaction_ShowPrice"];
            yield return new BottomSheetButtonModel
            {
                IconFont = "\uE24A",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = showText,
                ClickCommand = new AsyncCommand(async () =>
                {
                    ShowTotal = !ShowTotal;

                    // Turning prices on relies on UpdateCartLinePrices to refresh them; the base
                    // version does nothing. Turning them off zeroes the total directly.
                    if (ShowTotal)
                    {
                        await UpdateCartLinePrices();
                    }
                    else
                    {
                        TotalPrice = 0;
                    }

                    await _popupService.PopAsync();
                })
            };
        }

        yield return new BottomSheetButtonModel
        {
            IconFont = "\uE872",
            IconColor = Resources.Styles.AppColors.PrimaryDefault,
            Text = LanguageService.Instance[$"CancelCart_{Transactiontype}"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Clears any stored reason and action code before the cart is deleted.
                _appState.PreviousReasonAndActionCode?.Reset(null);
                await DeleteCartCommand.ExecuteAsync();
                await _popupService.PopAsync();
            })
        };

    }

    /// <summary>
    /// Returns a Remove button if this transaction type is already a quick action. Otherwise it
    /// returns an Add button while fewer than five exist. With five others already present it
    /// returns null, and the settings sheet omits the button.
    /// </summary>
    protected BottomSheetButtonModel CreateQuickActionButton()
    {
        var quickActions = _quickActionsManager.QuickActions.ToList();
        if (quickActions.Contains(Transactiontype))
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = LanguageService.Instance["QuickActions_Remove"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.RemoveQuickAction(Transactiontype);
                    await _popupService.PopAsync();
                })
            };
        }
        if (quickActions.Count < 5)
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = LanguageService.Instance["QuickActions_Add"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.AddQuickAction(Transactiontype);
                    await _popupService.PopAsync();
                })
            };
        }

        return null;
    }

    #region Processing

    /// <summary>
    /// Hook run by the Cart setter after DisplayedLines is replaced and before the total is
    /// computed.
    /// </summary>
    public virtual void ProcesCart()
    {

    }
    #endregion
    protected override async Task HandleItemScanned(string scanData, TransactionType? transactiontype = null)
    {
        if (scanData == null)
        {
            return;
        }
        SimpleItem item;
        // A scan recognised as a web URL yields a sales code to look up. Any other scan is looked
        // up as an item identifier.
        if(_itemIdentifierResolver.IsEComUrl(scanData, out var salesCode))
        {
            item = await _itemDetailsService.GetSimpleItemBySalesCode(salesCode);
        }else
        {
            item = await _itemDetailsService.GetSimpleItem(scanData);
        }

        // An unknown item produces no feedback; the scan is dropped.
        if (item != null)
        {
            // The add is started here, and the running task is handed to LoadingIndicator to wait
            // on.
            await _popupService.LoadingIndicator(AddItemCommand.ExecuteAsync(item));
        }
    }
    #region Helper

    public Command HideKeyboardCommand => new Command(() =>
    {
        if (SelectedCartLine != null)
        {
            // Commits the quantity typed for the open line before the keyboard state is cleared.
            SetCartLineQuantityCommand.Execute(SelectedCartLine);
        }
        IsKeyboardVisible = false;
    });
    public decimal CalculatePriceOfCart()
    {
        // Hidden totals are reported as zero rather than computed.
        if (!ShowTotal)
        {
            return 0;
        }
        // A missing price counts as zero. The absolute value of the sum is returned: 2 × 3.50 plus
        // −1 × 10.00 gives −3.00, shown as 3.00.
        var totalPrice = Cart.Lines.Sum(x => (x.Price ?? 0) * x.Quantity.Quantity);
        return Math.Abs(totalPrice);
    }

    /// <summary>
    /// Empty hook for subclasses that reload line prices when totals are turned on.
    /// </summary>
    public virtual async Task UpdateCartLinePrices()
    {
        await Task.CompletedTask;
    }

    #endregion
}
