/*
 * Serves as the base view model for the summary step that finishes a cart transaction. Initialize
 * subscribes to cart state changes, and each non-null state replaces Cart and then runs the
 * overridable CheckCart and SetSummaryInfo hooks. Subclasses supply the transaction-specific
 * checks, summary rows, confirm logic and cart deletion. CheckComment must pass before the comment
 * is copied into the shared cart state. The settings command opens a bottom sheet offering a
 * quick-action toggle for the current transaction type and a cancel-cart action, and Dispose ends
 * the cart subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

using AsyncAwaitBestPractices.MVVM;

using CommunityToolkit.Mvvm.ComponentModel;

using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Summary;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;

using InStoreBackend.Contracts.Common;

using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.NotificationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.PopupService.BottomSheets;

namespace InStoreApp.Pages.ItemTransaction;
public class FinishTransactionPageModel : ObservableObject, IInitialize, IDisposable
{
    IAppState _appState;
    INavigationService _navigationService;
    IPopupService _popupService;
    IQuickActionsManager _quickActionsManager;

    /// <summary>
    /// Holds the cart state subscription so that Initialize can replace it and Dispose can end it.
    /// </summary>
    IDisposable? _cartSubscription;

    protected string _comment;
    protected string _warningMessage;
    protected CartModel _cart;

    public FinishTransactionPageModel(IAppState appState, INavigationService navigationService, IPopupService popupService, IQuickActionsManager quickActionsManager)
    {
        _appState = appState;
        _navigationService = navigationService;
        _popupService = popupService;
        _quickActionsManager = quickActionsManager;

        _comment = string.Empty;
        _warningMessage = string.Empty;

        // SetSummaryInfo appends rows to this collection each time a non-null cart state arrives.
        SummaryInfo= new ObservableCollection<SummaryInfo>();
    }

    public virtual string Title => LanguageService.Instance["Summary"];

    public string TransactionName => LanguageService.Instance["Summary"];
    /// <summary>
    /// Reads the shared app state on every access, so the value reflects the current user rather
    /// than a cached copy.
    /// </summary>
    public string UserName => _appState.User.State.UserName;
    public string StoreName => _appState.CurrentStore.State.Name;
    public string MadeBy => LanguageService.Instance["MadeBy"];
    public TransactionType Transactiontype => _appState.Cart.State.TransactionType;

    public CartModel Cart
    {
        get => _cart;
        set => SetProperty(ref _cart, value);
    }
    public ObservableCollection<SummaryInfo> SummaryInfo { get; set; }
    public double TotalPrice { get; set; }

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
        // Does nothing by default, and a new command object is created on every read; subclasses
        // override this to confirm the transaction.
        get => new Command(() => { });
    }
    public virtual ICommand BackCommand
    {
        get => new AsyncCommand(async () =>
        {
            await _navigationService.GoBack(animated: true);
        });
    }

    public virtual void SetSummaryInfo()
    {
        // For a cart with 3 lines, this adds the row ("ItemLines" text, "3").
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["ItemLines"], Cart.Lines.Count.ToString()));
    }
    public virtual void CheckCart() { }

    public virtual ICommand SettingsCommand
    {
        get => new AsyncCommand(async () =>
        {
            // The popup result is discarded; the callback only sets the sheet's buttons before it
            // is shown.
            _ = await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
            {
                actionModel.ActionButtons = SettingsButtons;
            }, true);
        });
    }

    public virtual AsyncCommand DeleteCartCommand
    {
        get => new(() => Task.CompletedTask);
    }

    public virtual ICommand BackToHomePage
    {
        get => new AsyncCommand(async () =>
        {
            await _navigationService.GoBackToRoot(true);
        });
    }

    public async Task<bool> CheckComment()
    {
        // A 255-character comment is accepted and a 256-character one is rejected, with an error
        // popup and a false result.
        if (Comment.Length > 255)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                                                        LanguageService.Instance["CommentLength_ErrorMessage"],
                                                        LanguageService.Instance["Ok"]);
            return false;
        }
        else
        {
            // The comment reaches the shared cart state only on success, so callers should act on
            // the returned value before continuing.
            _appState.Cart.State.Comment = Comment;
            return true;
        }
    }

    public virtual void Initialize()
    {
        // Disposes any earlier subscription first, so calling Initialize again leaves exactly one
        // handler updating Cart.
        _cartSubscription?.Dispose();
        _cartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // Null states are ignored and the previous Cart stays in place.
            if (state.State is null)
                return;

            // Cart is assigned before the hooks run because both of them read it.
            Cart = state.State;
            CheckCart();
            SetSummaryInfo();
        }
        );
    }

    public virtual void Dispose()
    {
        _cartSubscription?.Dispose();
    }

    public virtual List<BottomSheetButtonModel> SettingsButtons
    {
        // The iterator is evaluated on each read, so the buttons reflect the quick actions present
        // at that moment.
        get => [.. CreateSettingsButtons()];
    }

    /// <summary>
    /// Returns a Remove button when the transaction type is already a quick action, and an Add
    /// button when fewer than 5 exist. When 5 exist without this type, it returns null and no
    /// quick-action button is shown.
    /// </summary>
    BottomSheetButtonModel? CreateQuickActionButton()
    {
        var quickActions = _quickActionsManager.QuickActions.ToList();

        if (quickActions.Contains(Transactiontype))
        {
            return new BottomSheetButtonModel()
            {
                IconFont = "\uEA0B",
                IconColor = AppColors.PrimaryDefault,
                Text = LanguageService.Instance["QuickActions_Remove"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _quickActionsManager.RemoveQuickAction(Transactiontype);
                    await _popupService.PopAsync();
                })
            };
        }
        else
        {
            if (quickActions.Count() < 5)
            {
                return new BottomSheetButtonModel()
                {
                    IconFont = "\uEA0B",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["QuickActions_Add"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await _quickActionsManager.AddQuickAction(Transactiontype);
                        await _popupService.PopAsync();
                    })
                };
            }
            else
            {
                return null;
            }
        }
    }

    IEnumerable<BottomSheetButtonModel> CreateSettingsButtons()
    {
        var quickAction = CreateQuickActionButton();

        // A null result is skipped, so the sheet shows either one or two buttons.
        if (quickAction is not null)
            yield return quickAction!;

        yield return new BottomSheetButtonModel()
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance[$"CancelCart_{Transactiontype}"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Runs the subclass's delete logic before closing the sheet; by default this
                // command completes immediately.
                await DeleteCartCommand.ExecuteAsync();
                await _popupService.PopAsync();
            })
        };
    }
}
