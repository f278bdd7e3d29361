/*
 * Runs the counting screen for receiving goods against an order. The user adjusts received
 * quantities per line, and each change is sent to the goods receival order service instead of
 * being written to the cart here. The displayed cart comes from the app state subscription set up
 * in Initialize, which accepts only order carts, so the page follows whatever cart state the app
 * state publishes. Most actions run inside the popup service's loading indicator, and the command
 * properties build a new command object each time they are read.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using System.Windows.Input;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.NavigationService;
using InStoreApp.Infrastructure.State;
using System.Linq.Expressions;
using AsyncAwaitBestPractices;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrder;

public class GoodsReceivalOrderPageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalOrderService _goodsReceivalOrderService;

    /// <summary>
    /// Set from outside; SubTitle shows it, or an empty string while it is null.
    /// </summary>
    public string SupplierName;

    public GoodsReceivalOrderPageModel(
        TransactionPageDependencies dependencies,
        IGoodsReceivalOrderService goodsReceivalService) : base(dependencies)
    {
        _goodsReceivalOrderService = goodsReceivalService;
    }

    /// <summary>
    /// Null when the current cart is not an order cart, in which case Title shows the translated
    /// word for order followed by " #" and no number.
    /// </summary>
    private GoodsReceivalOrderCartModel GoodsReceivalOrderCart => Cart as GoodsReceivalOrderCartModel;

    public override string Title => LanguageService.Instance["Order"] + " #" + GoodsReceivalOrderCart?.OrderNumber;

    public override string Action => LanguageService.Instance["Action_Received"];

    public override string SubTitle => SupplierName ?? string.Empty;

    #region Commands

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand FinishCartCommand =>
        new(async () =>
        {
            // An empty cart cannot be finished: the user gets an information popup and stays on
            // this page.
            if (Cart.Lines.Count == 0)
            {
                await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    LanguageService.Instance["EmptyCartMessage_GoodsReceivalOrder"], LanguageService.Instance["Ok"]);
                return;
            }

            await _popupService.LoadingIndicator(async () =>
            {
                await _navigationService.NavigateTo<GoodsReceivalOrderFinishPageModel>();
            });
        });

    /// <summary>
    /// Leaving via back always goes through the put-on-hold question.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand BackCommand => new(() => PutOnHoldCartCommand.ExecuteAsync());

    public AsyncAwaitBestPractices.MVVM.AsyncCommand PutOnHoldCartCommand => new(async () =>
    {
        var putOnHold = await _dependencies.PopupManager.AskAboutPutOnHold();
        // Only an explicit yes pauses the cart and returns to the root; false or null skips both,
        // but PopAsync runs in either case.
        if (putOnHold == true)
        {
            await _popupService.LoadingIndicator(_goodsReceivalOrderService.PauseGoodsReceivalOrderCart);
            await _navigationService.GoBackToRoot();
        }

        await _popupService.PopAsync();
    });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(
        async cartLine =>
        {
            // A null line is ignored; otherwise the service removes the line by its Id.
            if (cartLine is null)
            {
                return;
            }

            await _popupService.LoadingIndicator(async () =>
            {
                await _goodsReceivalOrderService.DeleteItemFromGoodsReceivalOrder(cartLine.Id);
            });
        });

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null)
        {
            return;
        }

        // Opens an action bottom sheet whose buttons CreateBottomSheetButtons builds for this
        // particular line.
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        }, true);
    });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(
        async cartLineModel =>
        {

            // Nothing to do when the entered value equals the current one, e.g. Quantity 5 and
            // NewQuantity 5.
            if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            {
                return;
            }

            // Entering 0 removes the line through DeleteItemCommand instead of storing a zero
            // quantity. Any other value, e.g. 3 for a line at 5, is sent to the service as the new
            // quantity before the base command runs with a null parameter.
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () => await DeleteItemCommand.ExecuteAsync(cartLineModel));
            }
            else
            {
                await SetNewQuanity(cartLineModel);
                base.SetCartLineQuantityCommand.Execute(null);
            }
        });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(
        async (cartLineModel) =>
        {
            // IsBusy blocks a second tap while an update is still running.
            if (IsBusy || cartLineModel is null)
            {
                return;
            }

            // With the keyboard open, the tap only hides the keyboard and leaves the quantity
            // unchanged; the next tap increments.
            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            IsBusy = true;

            try
            {
                // The quantity sent is NewQuantity + 1, so a line at 4 is sent as 5, keeping the
                // item's unit of measure.
                await _dependencies.PopupService.LoadingIndicator(
                    async () => await _popupService.LoadingIndicator(
                    async () => await _goodsReceivalOrderService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id,
                    cartLineModel.Quantity.NewQuantity + 1,
                    cartLineModel.Item?.UnitOfMeasure)));
            }
            finally
            {
                // Reset in finally so a failed update does not leave the page stuck busy.
                IsBusy = false;
            }
        });

    /// <summary>
    /// Typed to the order line model because the deletion rule below reads IsExternal.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<GoodsReceivalOrderCartLineModel> DecreaseCartLineQuantityCommand =>
            new(async (cartLineModel) =>
            {
                if (IsBusy || cartLineModel is null)
                {
                    return;
                }

                if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
                {
                    HideKeyboardCommand.Execute(null);
                    return;
                }

                IsBusy = true;

                try
                {
                    // Returning inside try still runs finally, so IsBusy is cleared on every path.
                    if (cartLineModel.Quantity.Quantity == 0)
                    {
                        return;
                    }

                    // A non-external line at 1 or below is deleted rather than updated. An
                    // external line at 1 continues to the update and is sent NewQuantity - 1, e.g.
                    // 1 becomes 0.
                    if (cartLineModel.Quantity.Quantity <= 1 && !cartLineModel.IsExternal)
                    {
                        await DeleteItemCommand.ExecuteAsync(cartLineModel);
                        return;
                    }

                    await _popupService.LoadingIndicator(async () =>
                    await _goodsReceivalOrderService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id,
                    cartLineModel.Quantity.NewQuantity - 1,
                    cartLineModel.Item?.UnitOfMeasure));
                }
                finally
                {
                    IsBusy = false;
                }
            });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<GoodsReceivalOrderCartLineModel> AddOrRemoveAllCommand => new(
    async (cartLine) =>
    {
        if (cartLine is null)
        {
            return;
        }

        // Toggles the line: an uncounted line (Quantity 0) is set to its full QuantityToPick, e.g.
        // 12, and any counted line, e.g. one at 7, is reset to 0.
        if (cartLine.Quantity.Quantity == 0)
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalOrderService.UpdateCartLineInGoodsReceivalOrder(cartLine.Id,
            cartLine.QuantityToPick,
            cartLine.Item?.UnitOfMeasure));
        }
        else
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalOrderService.UpdateCartLineInGoodsReceivalOrder(cartLine.Id,
            0,
            cartLine.Item?.UnitOfMeasure));
        }
    });

    #endregion

    #region BottomSheet

    /// <summary>
    /// The list is rebuilt on every read, so theme colours and translated texts reflect the moment
    /// it is read. The first entry comes from CreateQuickActionButton.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons =>
    [
         CreateQuickActionButton(),
        new BottomSheetButtonModel
        {
            IconFont = "\uE035",
            IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
            Text = LanguageService.Instance["PutOnHold"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Unlike PutOnHoldCartCommand, this button pauses without asking, then returns to
                // the root and closes the sheet.
                await _popupService.LoadingIndicator(_goodsReceivalOrderService.PauseGoodsReceivalOrderCart);
                await _navigationService.GoBackToRoot();

                await _popupService.PopAsync();
            })
        },
        new BottomSheetButtonModel
        {
            IconFont = "\uE86A",
            IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
            Text = LanguageService.Instance["GoodReceival_ResetCount"],
            ClickCommand = new AsyncCommand(async () =>
            {
                var resetCounting = await _popupService.DisplayDecisionPopup(
                    $"{LanguageService.Instance["GoodReceival_ResetCount"]}?",
                    LanguageService.Instance["ResetCountMessage_GoodsReceival"],
                    LanguageService.Instance["GoodReceival_ResetCount"],
                    LanguageService.Instance["Cancel"]);

                // Only an explicit yes resets the counts and closes the sheet; cancelling leaves
                // the sheet open.
                if (resetCounting == true)
                {
                    await _popupService.LoadingIndicator(_goodsReceivalOrderService.ResetCountGoodsReceivalOrderCart);
                    await _popupService.PopAsync();
                }
            })
        },
        new BottomSheetButtonModel
        {
            IconFont = "\uE14C",
            IconColor = Helpers.IsLightTheme() ? AppColors.ErrorDefault : AppColors.ErrorDefaultDark,
            Text = LanguageService.Instance["DiscardTransaction"],
            ClickCommand = new AsyncCommand(async () =>
            {
                // Discarding reuses DeleteCartCommand, then closes the sheet whatever that command
                // decided.
                await DeleteCartCommand.ExecuteAsync();
                await _popupService.PopAsync();
            })
        },
    ];

    #endregion

    /// <summary>
    /// Delegates to CheckAllGoodsReceivalOrderCart inside the loading indicator, without asking for
    /// confirmation.
    /// </summary>
    public override System.Windows.Input.ICommand CheckAllCartCommand =>
        new AsyncAwaitBestPractices.MVVM.AsyncCommand(async () =>
            await _popupService.LoadingIndicator(async () =>
                await _goodsReceivalOrderService.CheckAllGoodsReceivalOrderCart()));
        
    #region Helpers

    /// <summary>
    /// Sends the line's NewQuantity unchanged, with the item's unit of measure, which is null when
    /// the line has no Item.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel) => _popupService.LoadingIndicator(async () => await _goodsReceivalOrderService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id,
                    cartLineModel.Quantity.NewQuantity,
                    cartLineModel.Item?.UnitOfMeasure));


    #endregion

    #region Helper Methods

    public override void Initialize()
    {
        // Disposing the previous subscription first keeps repeated Initialize calls from stacking
        // handlers that would each set Cart.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart
            .StateChanged
            .Subscribe(state =>
            {
                // Any state that is not an item cart accepted by IsCartCompatible, i.e. a
                // GoodsReceivalOrderCartModel, is ignored and the current Cart is kept.
                if (state.State is not ItemCartModel cart || !IsCartCompatible(cart))
                {
                    return;
                }
                Cart = cart;
                // Title depends on the cart's order number, so its change is raised explicitly.
                OnPropertyChanged(nameof(Title));
            });
    }

    /// <summary>
    /// Only order carts, including types derived from them, pass this check.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart) => cart is GoodsReceivalOrderCartModel;

    #endregion
}
