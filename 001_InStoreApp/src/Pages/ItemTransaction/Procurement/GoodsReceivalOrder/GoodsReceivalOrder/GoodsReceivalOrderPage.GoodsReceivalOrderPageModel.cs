/*
 * Backs the goods receipt screen for a purchase order, where each cart line is received against
 * the order through the goods receival order service. Quantity, delete, reset, pause and cancel
 * actions call that service, mostly inside the popup service's loading indicator, and none of them
 * assign Cart. The displayed cart is replaced only by the app-state subscription set up in
 * Initialize, which accepts only order carts. Bottom-sheet buttons built here reuse the same
 * commands, so a button and its command follow the same path.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrder;

public class GoodsReceivalOrderPageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalOrderService goodsReceivalOrderService;

    public GoodsReceivalOrderPageModel(ItemTransactionPageDependencies dependencies,
        IGoodsReceivalOrderService goodsReceivalService) : base(dependencies)
    {
        this.goodsReceivalOrderService = goodsReceivalService;
    }

    /// <summary>
    /// Null when the current cart is not an order cart, in which case the title below ends with an
    /// empty order number.
    /// </summary>
    private GoodsReceivalOrderCartModel? GoodsReceivalOrderCart => Cart as GoodsReceivalOrderCartModel;

    public override string Title => $"{LanguageService.Instance["Order"]} {GoodsReceivalOrderCart?.OrderNumber}";

    public override string Action => LanguageService.Instance["Action_Received"];

    /// <summary>
    /// An empty cart shows an error popup and stays on this page; otherwise the finish page is
    /// opened while the loading indicator is shown.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
    {
        if (this.Cart.Lines.Count == 0)
        {
            await this._popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_GoodsReceivalOrder"],
                LanguageService.Instance["Ok"],
                true);

            return;
        }

        await this._popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<GoodsReceivalOrderFinishPageModel>();
        });
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // Show cancel popup
        var popupResult = await _popupService.DisplayDecisionPopup(
            LanguageService.Instance["Back"],
            LanguageService.Instance["CancelCartMessage_GoodsReceivalOrder"],
            LanguageService.Instance["Ok"],
            LanguageService.Instance["Close"],
            true,
            null,
            true,
            true);

        // Comparing with true makes a null result count as a refusal, the same as false; the
        // service is called only after a yes, and navigation back happens only if the service also
        // reports success.
        var deleted = popupResult == true;

        // Delete the cart
        if (deleted)
            deleted = await goodsReceivalOrderService.DeleteGoodsReceivalOrder();

        // Navigate back if order was deleted
        if (deleted) await BackCommand.ExecuteAsync();
    });

    /// <summary>
    /// A null line is ignored; otherwise the line's item is removed from the order by its item id.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel?> DeleteItemCommand => new AsyncCommand<ItemCartLineModel?>(async countListCartLine =>
    {
        if (countListCartLine == null)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.DeleteItemFromGoodsReceivalOrder(countListCartLine.Item.Id);
        });

    });

    /// <summary>
    /// Extends the base class's buttons with a delete-item button, or returns a new list holding
    /// only that button when the base returns null. The delete button runs DeleteItemCommand and
    /// then closes the sheet.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        var buttons = base.CreateBottomSheetButtons(cartLineModel);
        var deleteItemButton = new BottomSheetButtonModel
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["DeleteItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                await _popupService.PopAsync();
            })
        };

        if (buttons != null)
        {
            buttons.Add(deleteItemButton);
            return buttons;
        }

        return
        [
            deleteItemButton
        ];
    }

    /// <summary>
    /// Opens the actions bottom sheet for one line with the buttons from CreateBottomSheetButtons;
    /// a null line opens nothing.
    /// </summary>
    public AsyncCommand<ItemCartLineModel?> ItemSettingsCommand => new AsyncCommand<ItemCartLineModel?>(async cartLineModel =>
    {
        if (cartLineModel == null)
            return;

        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel => actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel));
    });

    public override AsyncCommand<ItemCartLineModel?> SetCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel?>(async (cartLineModel) =>
    {
        // Nothing happens for a null line or for an unchanged edit, for example NewQuantity 4 over
        // Quantity 4.
        if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            return;

        // Entering 0 removes the line through DeleteItemCommand instead of sending a quantity, and
        // that command shows its own loading indicator inside this one.
        if (cartLineModel.Quantity.NewQuantity == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });
            return;
        }

        await SetNewQuanity(cartLineModel);
        // Other quantities are sent through SetNewQuanity first, and only afterwards is the base
        // command run with a null argument.
        base.SetCartLineQuantityCommand.Execute(null);
    });

    public override AsyncCommand<ItemCartLineModel?> IncreaseCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel?>(async (cartLineModel) =>
    {
        if (cartLineModel == null)
            return;

        // While the keyboard is up, a tap only hides it and leaves the quantity unchanged; a
        // second tap then changes it.
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff + 1);
        });
    });

    public override AsyncCommand<ItemCartLineModel?> DecreaseCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel?>(async (cartLineModel) =>
    {
        if (cartLineModel == null)
            return;

        // A line already at zero is left alone, and this check comes before the keyboard check, so
        // at zero the keyboard is not hidden either.
        if (cartLineModel.Quantity.Quantity == 0)
            return;

        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff - 1);
        });
    });

    /// <summary>
    /// Toggles a line: when nothing has been received it sends QuantityToPick, otherwise the
    /// negated received quantity. For example, Quantity 0 with QuantityToPick 12 sends 12, and
    /// Quantity 7 sends -7.
    /// </summary>
    public override AsyncCommand<GoodsReceivalOrderCartLineModel?> AddOrRemoveAllCommand => new AsyncCommand<GoodsReceivalOrderCartLineModel?>(async (cartLine) =>
    {
        if (cartLine == null)
            return;

        if (cartLine.Quantity.Quantity == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(cartLine.Item.Id, cartLine.QuantityToPick);
            });
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(cartLine.Item.Id, -cartLine.Quantity.Quantity);
        });
    });

    /// <summary>
    /// Opens the cart actions sheet with the quick action button followed by put on hold, reset
    /// count and cancel cart.
    /// </summary>
    public override ICommand SettingsCommand => new AsyncCommand(async () =>
    {
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons =
            [
                CreateQuickActionButton(),
                new BottomSheetButtonModel
                        {
                            IconFont = "\uE035",
                            IconColor = AppColors.PrimaryDefault,
                            Text = LanguageService.Instance["PutOnHold"],
                            ClickCommand = new AsyncCommand(async () =>
                            {
                                var result = await _popupService.DisplayDecisionPopup($"{LanguageService.Instance["PutOnHold"]}?", LanguageService.Instance["PutOnHoldMessage_GoodsReceival"], LanguageService.Instance["PutOnHold"], LanguageService.Instance["Cancel"], true, null, true, false);
                                // Only an explicit yes pauses the cart and returns to the root
                                // page; the sheet is popped afterwards whether or not the user
                                // confirmed.
                                if (result == true)
                                {
                                    await _popupService.LoadingIndicator(goodsReceivalOrderService.PauseGoodsReceivalOrderCart);
                                    await _navigationService.GoBackToRoot();
                                }

                                await _popupService.PopAsync();
                            })
                        },
                new BottomSheetButtonModel
                        {
                            IconFont = "\uE86A",
                            IconColor = AppColors.PrimaryDefault,
                            Text = LanguageService.Instance["ResetCount"],
                            ClickCommand = new AsyncCommand(async () =>
                            {
                                // Reset runs immediately with no confirmation popup, and the sheet
                                // closes after it.
                                await _popupService.LoadingIndicator(async () =>
                                {
                                    await goodsReceivalOrderService.ResetCountGoodsReceivalOrderCart();
                                });
                                await _popupService.PopAsync();
                            })
                        },
                new BottomSheetButtonModel
                        {
                            IconFont = "\uE872",
                            IconColor = AppColors.PrimaryDefault,
                            Text = LanguageService.Instance["CancelCart_GoodsReceivalOrder"],
                            ClickCommand = new AsyncCommand(async () =>
                            {
                                // Cancelling reuses DeleteCartCommand, so its confirmation popup
                                // and its conditional back navigation apply; the sheet is popped
                                // after that command finishes either way.
                                await DeleteCartCommand.ExecuteAsync();
                                await _popupService.PopAsync();
                            })
                        }
            ];
        });
    });

    public override ICommand CheckAllCartCommand => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.CheckAllGoodsReceivalOrderCart();
        });
    });

    /// <summary>
    /// Returns the loading-indicator task without awaiting it here, so callers wait for the service
    /// call by awaiting this result.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await goodsReceivalOrderService.AddItemToGoodsReceivalOrder(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff);
        });
    }

    public override void Initialize()
    {
        // Disposing the previous subscription first stops repeated Initialize calls from leaving
        // several handlers that each set Cart.
        CartSubscription?.Dispose();

        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // States that are not item carts, or carts of another transaction type, are ignored,
            // so the page keeps its last order cart.
            if (state.State is not ItemCartModel cart)
                return;

            if (cart is not GoodsReceivalOrderCartModel)
                return;

            Cart = cart;
            // Title reads the order number from Cart, so a change notification is raised after
            // each new cart is assigned.
            OnPropertyChanged(nameof(Title));
        });
    }

    public override bool IsCartCompatible(ItemCartModel cart)
    {
        // Accepts only order carts, the same filter the Initialize subscription applies.
        return cart is GoodsReceivalOrderCartModel;
    }
}
