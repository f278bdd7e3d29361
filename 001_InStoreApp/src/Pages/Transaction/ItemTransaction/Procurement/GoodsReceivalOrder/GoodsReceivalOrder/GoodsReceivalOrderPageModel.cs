/*
 * Drives the counting screen for receiving goods against an order: cart lines come from app state,
 * and quantity changes, deletions, pause, reset, check-all and finish are sent to the goods
 * receival order service, mostly inside a loading indicator. Initialize subscribes to cart state
 * changes and keeps only compatible order carts, which then feed Title and the line commands. The
 * increase and decrease commands ignore null lines, let a visible keyboard be dismissed first, and
 * use IsBusy so overlapping taps are dropped. The back command and the settings sheet lead to the
 * same put-on-hold prompt.
 */
using System.Collections.Generic;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using LibMobileMaui.Controls.BottomSheet;
using InStoreApp.Services.Language;
using InStoreApp.Resources.Styles;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish;
using Mopups.Interfaces;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrder;

public class GoodsReceivalOrderPageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalOrderService _goodsReceivalService;

    public GoodsReceivalOrderPageModel(TransactionPageDependencies dependencies, IGoodsReceivalOrderService goodsReceivalService) : base(dependencies)
    {
        _goodsReceivalService = goodsReceivalService;
    }

    /// <summary>
    /// Null when the current cart is not an order cart; Title then ends in "#" with no number.
    /// </summary>
    private GoodsReceivalOrderCartModel? GoodsReceivalOrderCart => Cart as GoodsReceivalOrderCartModel;

    public override string Title => LanguageService.Instance["Order"] + " #" + GoodsReceivalOrderCart?.OrderNumber;
    public override string Action => LanguageService.Instance["Action_Received"];

    /// <summary>
    /// An empty cart gets an error popup and no navigation; otherwise the finish page opens under a
    /// loading indicator.
    /// </summary>
    public override AsyncCommand FinishCartCommand 
        => new (async () =>
        {
            if (Cart.Lines.Count == 0)
            {
                await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceivalOrder"], LanguageService.Instance["Ok"]);
                return;
            }

            await _popupService.LoadingIndicator(async () => await _navigationService.NavigateTo<GoodsReceivalOrderFinishPageModel>());
        });

    /// <summary>
    /// Back does not leave directly: it goes through the put-on-hold prompt, so leaving means
    /// pausing the cart first.
    /// </summary>
    public override AsyncCommand BackCommand 
        => new (() => PutOnHoldCartCommand.ExecuteAsync());

    public AsyncCommand PutOnHoldCartCommand 
        => new(async () =>
        {
            // On confirmation the cart is paused on the service before navigating back to root.
            // PopAsync runs whether or not the user confirmed.
            if (await _popupService.DisplayDecisionPopup(
                    LanguageService.Instance["PutOnHold"] + "?",
                    LanguageService.Instance["PutOnHoldMessage_GoodsReceival"], 
                    LanguageService.Instance["PutOnHold"], 
                    LanguageService.Instance["Cancel"], 
                    hideSheet: true) is true)
            {
                await _popupService.LoadingIndicator(() => _goodsReceivalService.PauseGoodsReceivalOrderCart());
                await _navigationService.GoBackToRoot(overrideTransition: true);
            }
            await _popupService.PopAsync();
        });

    /// <summary>
    /// Removal is by line Id through the service; the command itself does not change Cart.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand 
        => new (async countListCartLine =>
        {
            if (countListCartLine is null)
            {
                return;
            }

            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.DeleteItemFromGoodsReceivalOrder(countListCartLine.Id));
        });

    /// <summary>
    /// Opens the actions bottom sheet with buttons built for this specific line by
    /// CreateBottomSheetButtons.
    /// </summary>
    public AsyncCommand<ItemCartLineModel> LineSettingsCommand
        => new(async cartLineModel =>
        {
            if (cartLineModel is null)
            {
                return;
            }

            await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
            {
                actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
            });
        });
    /// <summary>
    /// Compares the typed NewQuantity with the stored Quantity. Equal values (5 and 5) do nothing,
    /// 0 removes the line through DeleteItemCommand, and any other value (say 3) is written through
    /// SetNewQuanity before the base command runs.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand
        => new(async cartLineModel =>
        {
            if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            {
                return;
            }
            
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () => await DeleteItemCommand.ExecuteAsync(cartLineModel));
                return;
            }

            await SetNewQuanity(cartLineModel);
            base.SetCartLineQuantityCommand.Execute(null);
        });

    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand
        => new(async cartLineModel =>
        {
            // IsBusy drops taps that arrive while a previous update is still running; the finally
            // below clears it even if the service throws.
            if (IsBusy || cartLineModel is null)
            {
                return;
            }

            // When the keyboard is open, the tap only dismisses it and the quantity stays
            // unchanged.
            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            IsBusy = true;
            try
            {
                // The step starts from NewQuantity rather than Quantity: a NewQuantity of 4 is
                // sent as 5, with the item's unit of measure when the line has an item.
                await _dependencies.PopupService.LoadingIndicator(() => _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity + 1, quantityUnit: cartLineModel.Item?.UnitOfMeasure)));
            }
            finally
            {
                IsBusy = false;
            }
        });

    public override AsyncCommand<GoodsReceivalOrderCartLineModel> DecreaseCartLineQuantityCommand
        => new(async (cartLineModel) =>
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
                // The stored Quantity decides the case: 0 does nothing, and 1 or less on a line
                // that is not external deletes the line. External lines and larger counts are
                // lowered by one from NewQuantity, so 3 is sent as 2. Each early return still
                // passes through finally, so IsBusy is reset.
                if (cartLineModel.Quantity.Quantity == 0)
                {
                    return;
                }

                if (cartLineModel.Quantity.Quantity <= 1 && !cartLineModel.IsExternal)
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                    return;
                }

                await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity - 1, quantityUnit: cartLineModel.Item?.UnitOfMeasure));
            }
            finally
            {
                IsBusy = false;
            }
        });

    /// <summary>
    /// Toggles a line between empty and fully received: a line at 0 is set to QuantityToPick (for
    /// example 12), and any other count is set to 0.
    /// </summary>
    public override AsyncCommand<GoodsReceivalOrderCartLineModel> AddOrRemoveAllCommand
        => new(async (cartLine) =>
        {
            if (cartLine is null)
            {
                return;
            }

            if (cartLine.Quantity.Quantity == 0)
            {
                await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalOrder(cartLine.Id, cartLine.QuantityToPick, quantityUnit: cartLine.Item?.UnitOfMeasure));
                return;
            }

            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalOrder(cartLine.Id, 0, quantityUnit: cartLine.Item?.UnitOfMeasure));
        });

    /// <summary>
    /// Expression-bodied, so the list and its commands are rebuilt on each read and the icon colors
    /// follow the theme at that moment. The first entry is the shared quick action button.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons 
        => [
            CreateQuickActionButton(),
            new BottomSheetButtonModel
        {
            IconFont = "\uE035",
            IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
            Text = LanguageService.Instance["PutOnHold"], 
            ClickCommand = new AsyncCommand(async () =>
            {
                // Same put-on-hold flow as PutOnHoldCartCommand, including the PopAsync that runs
                // in both outcomes.
                if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["PutOnHold"] + "?", LanguageService.Instance["PutOnHoldMessage_GoodsReceival"], LanguageService.Instance["PutOnHold"], LanguageService.Instance["Cancel"], hideSheet: true) is true)
                {
                    await _popupService.LoadingIndicator(() => _goodsReceivalService.PauseGoodsReceivalOrderCart());
                    await _navigationService.GoBackToRoot(overrideTransition: true);
                }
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
                // Reset uses a danger-styled confirmation, and PopAsync runs only after a
                // confirmed reset, unlike the put-on-hold button, which pops in both cases.
                if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["ResetCount"] + "?", LanguageService.Instance["ResetCountMessage_GoodsReceival"], LanguageService.Instance["ResetCount"], LanguageService.Instance["Cancel"], isDanger: true) is true)
                {
                    await _popupService.LoadingIndicator(() => _goodsReceivalService.ResetCountGoodsReceivalOrderCart());
                    await _popupService.PopAsync();
                }
            })
        },
        new BottomSheetButtonModel
        {
            IconFont = "\uE14C",
            IconColor = Helpers.IsLightTheme() ? AppColors.ErrorDefault : AppColors.ErrorDefaultDark,
            Text = LanguageService.Instance["CancelCart_GoodsReceivalOrder"], 
            ClickCommand = new AsyncCommand(async () =>
            {
                // Delegates to DeleteCartCommand; PopAsync then runs once it returns, whatever its
                // outcome.
                await DeleteCartCommand.ExecuteAsync();
                await _popupService.PopAsync();
            })
        }];

    public override ICommand CheckAllCartCommand => new AsyncCommand(async () =>
    {
        // Marks all lines at once through the service under a loading indicator.
        await _popupService.LoadingIndicator(() => _goodsReceivalService.CheckAllGoodsReceivalOrderCart());
    });

    /// <summary>
    /// Writes NewQuantity as entered, unlike increase and decrease, which step it by one.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
            => _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity, quantityUnit: cartLineModel.Item?.UnitOfMeasure));

    public override void Initialize()
    {
        // Disposing the previous subscription first keeps repeated Initialize calls from stacking
        // handlers that would each set Cart.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // States that are not item carts, or item carts failing IsCartCompatible, are ignored,
            // so Cart keeps its last compatible value.
            if (state.State is not ItemCartModel cart || !IsCartCompatible(cart))
            {
                return;
            }

            Cart = cart;
            // Title is computed from the cart's order number, so it is raised by hand after each
            // cart change.
            OnPropertyChanged(nameof(Title));
        });
    }
    /// <summary>
    /// Accepts only the order cart type and its subtypes.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart)
        => cart is GoodsReceivalOrderCartModel;
}
