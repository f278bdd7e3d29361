/*
 * Backs the summary page shown when a transaction is being finished. Initialize subscribes to the
 * app's cart state. On each non-null cart update it stores the cart, runs the CheckCart hook and
 * rebuilds the SummaryInfo rows from the cart and the price totals. Derived pages fill in Confirm,
 * DeleteCartCommand and CheckCart, and can extend SetSummaryInfo. The settings bottom sheet offers
 * to add or remove the transaction type from the user's quick actions and to discard the
 * transaction. Dispose ends the cart subscription.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Summary;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Resources.Styles;
using Mopups.Interfaces;

namespace InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;

public class FinishTransactionPageModel : ObservableObject, IInitialize, IDisposable
{
    protected string _comment;
    protected string _warningMessage;
    protected CartModel _cart;
    /// <summary>
    /// This class never assigns this field; the number-of-items row shows whatever value
    /// DisplayedLinesCount holds when the summary is rebuilt.
    /// </summary>
    protected int _displayedLinesCount;
    
    private readonly IAppState _appState;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private readonly IQuickActionsManager _quickActionsManager;
    /// <summary>
    /// Holds the cart-state subscription. Initialize replaces it and Dispose releases it.
    /// </summary>
    private IDisposable _cartSubscription;

    public FinishTransactionPageModel(IAppState appState, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager)
    {
        _appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
        _quickActionsManager = quickActionsManager;
        _comment = string.Empty;
        _warningMessage = string.Empty;
        // Starts as an empty collection so SetSummaryInfo can add rows before any clear has
        // happened.
        SummaryInfo = [];
    }

    public virtual string Title => LanguageService.Instance["Summary"];

    public string TransactionName => LanguageService.Instance["Summary"];

    /// <summary>
    /// Reads the app state on every get and raises no change notification, so bindings show the
    /// value from when they were evaluated.
    /// </summary>
    public string UserName => _appState.User.State.UserName;

    public string StoreName => _appState.CurrentStore.State.Name;

    public virtual string TransactionNote => LanguageService.Instance["TransactionNote"];

    public virtual string MadeBy => LanguageService.Instance["MadeBy"];

    public TransactionType TransactionType => _appState.Cart.State.TransactionType;

    public CartModel Cart
    {
        get => _cart;
        set => SetProperty(ref _cart, value);
    }

    public int DisplayedLinesCount
    {
        get => _displayedLinesCount;
        set => SetProperty(ref _displayedLinesCount, value);
    }

    public ObservableCollection<SummaryInfo> SummaryInfo { get; set; }
    /// <summary>
    /// These totals raise no change notification. SetSummaryInfo reads them, so they must be set
    /// before the cart update that triggers the rebuild.
    /// </summary>
    public decimal TotalPrice { get; set; }
    public decimal TotalPromotionPrice { get; set; }

    public string Comment
    {
        get => _comment;
        set => SetProperty(ref _comment, value);
    }

    public string WarningMessage
    {
        get => _warningMessage;
        set => SetProperty(ref _warningMessage, value);
    }

    public virtual ICommand Confirm
    {
        // Does nothing by default. A new command instance is created on every get.
        get { return new Command(() => { }); }
    }

    public virtual ICommand BackCommand
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                await _navigationService.GoBack(true);
            });
        }
    }

    public virtual void SetSummaryInfo()
    {
        // The item-count row is always added, formatted with the invariant culture so no group
        // separators appear.
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["NoOfItems"], DisplayedLinesCount.ToString(CultureInfo.InvariantCulture)));

        // The total-value row is added only when the total is nonzero and the cart's transaction
        // type belongs to the priced group.
        if (TotalPrice != 0 && TransactionTypeGroups.TransactionWithPrice.Contains(Cart.TransactionType))
        {
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["TotalValue"], TotalPrice.ToString("N2", CultureInfo.CurrentCulture)));
        }

        // This check does not look at TotalPrice. A zero TotalPrice with a nonzero promotion price
        // still yields a negative discount magnitude.
        if (TotalPromotionPrice != 0 && TransactionTypeGroups.TransactionWithPromotionPrice.Contains(Cart.TransactionType))
        {
            // The discount is derived as TotalPrice minus TotalPromotionPrice with a minus sign
            // prefixed. For example, 120 and 100 give "-20.00" in N2 format under the current
            // culture.
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Transaction_Summary_Discount"], "-" + (TotalPrice - TotalPromotionPrice).ToString("N2", CultureInfo.CurrentCulture))
            {
                ValueColor = AppColors.ErrorInput
            });

            // The promoted price is then shown as the final total, after the discount row.
            SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["Transaction_TotalPrice"], TotalPromotionPrice.ToString("N2", CultureInfo.CurrentCulture)));
        }
    }

    /// <summary>
    /// Hook run on each cart update, before the summary rows are rebuilt.
    /// </summary>
    public virtual void CheckCart()
    {
    }

    public virtual ICommand SettingsCommand
    {
        get
        {
            return new AsyncCommand(async () =>
            {
                await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
                {
                    actionModel.ActionButtons = SettingsButtons;
                }, true);
            });
        }
    }

    public virtual AsyncCommand DeleteCartCommand
    {
        get
        {
            // Default is a no-op. The discard button awaits this command, so overrides decide what
            // discarding means.
            return new AsyncCommand(() => Task.CompletedTask);
        }
    }

    public virtual ICommand BackToHomePage
    {
        get
        {
            return new AsyncCommand(async () => { await _navigationService.GoBackToRoot(true); });
        }
    }

    public async Task<bool> CheckComment()
    {
        // Comments longer than 255 characters trigger an error popup, and the method returns false
        // without touching the cart state.
        if (Comment.Length > 255)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["CommentLength_ErrorMessage"], LanguageService.Instance["Ok"], true);

            return false;
        }

        // Only a comment that passes the length check is copied into the cart state.
        _appState.Cart.State.Comment = Comment;
        return true;
    }

    public virtual void Initialize()
    {
        // Disposing the previous subscription keeps repeated Initialize calls from stacking
        // handlers.
        _cartSubscription?.Dispose();
        _cartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // Null cart states are ignored, which leaves the last cart and its rows in place.
            if (state.State is null) return;
            Cart = state.State;
            CheckCart();
            // The collection must be cleared first because SetSummaryInfo only appends rows.
            SummaryInfo.Clear();
            SetSummaryInfo();
        });
    }

    public virtual void Dispose()
    {
        _cartSubscription?.Dispose();
    }

    #region Transaction's Settings
    
    public virtual List<BottomSheetButtonModel> SettingsButtons
    {
        // The list is rebuilt on every access, so the quick-action button reflects the
        // quick-action state at the moment the sheet opens.
        get { return [.. CreateSettingsButtons()]; }
    }

    private IEnumerable<BottomSheetButtonModel> CreateSettingsButtons()
    {
        // The quick-action button is optional and comes first when present. The discard button is
        // always added.
        var quickActionButton = CreateQuickActionButton();
        if (quickActionButton != null) yield return quickActionButton;

        yield return new BottomSheetButtonModel
        {
            IconFont = "\uE14C",
            IconColor = Helpers.IsLightTheme() ? AppColors.ErrorInput : AppColors.ErrorInputDark,
            Text = LanguageService.Instance["DiscardTransaction"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Clears any stored reason/action code, then awaits the discard command, then
                // closes the bottom sheet.
                _appState.PreviousReasonAndActionCode?.Reset(null);
                await DeleteCartCommand.ExecuteAsync();
                await ((IPopupNavigation)_popupService).PopAsync(true);
            })
        };
    }

    private BottomSheetButtonModel CreateQuickActionButton()
    {
        // Offers Remove when the type is already a quick action, or Add when there is room.
        // Otherwise no button is shown.
        if (_quickActionsManager.IsTransactionInUserQuickActions(TransactionType))
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = AppColors.PrimaryDefault,
                Text = LanguageService.Instance["QuickActions_Remove"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.RemoveQuickAction(TransactionType);
                    await ((IPopupNavigation)_popupService).PopAsync(true);
                })
            };
        }

        if (!_quickActionsManager.IsUserQuickActionsFull())
        {
            return new BottomSheetButtonModel
            {
                IconFont = "\uEA0B",
                IconColor = AppColors.PrimaryDefault,
                Text = LanguageService.Instance["QuickActions_Add"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.AddQuickAction(TransactionType);
                    await ((IPopupNavigation)_popupService).PopAsync(true);
                })
            };
        }

        // A null result tells CreateSettingsButtons to skip the quick-action button.
        return null;
    }

    #endregion
}
