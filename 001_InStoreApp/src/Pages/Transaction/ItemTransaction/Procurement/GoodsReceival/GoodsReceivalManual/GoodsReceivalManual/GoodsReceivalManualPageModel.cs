/*
 * Cart screen for manual goods receival, where scanned lines can be adjusted, removed, paused or
 * carried on to the finish page. Every change to a line goes through IGoodsReceivalManualService
 * inside the popup service's loading indicator rather than editing the line in place. Finishing
 * refuses an empty cart, refreshes line prices when totals are shown, and hands the current totals
 * and visible line count to the finish page model. Both the back button and the settings sheet can
 * put the cart on hold, which pauses it on the service and returns to the root page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using Mopups.Interfaces;
using Microsoft.Maui.Storage;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManual;

public partial class GoodsReceivalManualPageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalManualService _goodsReceivalService;

    public GoodsReceivalManualPageModel(
        TransactionPageDependencies dependencies,
        IGoodsReceivalManualService goodsReceivalService)
        : base(dependencies)
    {
        _goodsReceivalService = goodsReceivalService;
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];
    public override string Action => LanguageService.Instance["Action_Received"];


    /// <summary>
    /// Back does not discard the cart: it goes through PutOnHoldCart, which leaves the page only
    /// when the user confirms.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand BackCommand => new(PutOnHoldCart);
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand FinishCartCommand => new(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceivalManual"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // Prices are refreshed only when totals are visible; the values passed below are the
            // page's current TotalPrice and TotalPriceAfterPromotion.
            if (ShowTotal)
            {
                await _goodsReceivalService.UpdateCartLinePrices();
            }
            await _navigationService.NavigateTo<GoodsReceivalManualFinishPageModel>(pagemodel =>
            {
                pagemodel.TotalPrice = TotalPrice;
                pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
            }, animated: true);
        }, 150);
    });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async (ItemCartLineModel cartLine) =>
    {
        // A null line is ignored; the delete is sent to the service by line id.
        if (cartLine is null)
            return;

        await _popupService.LoadingIndicator(async () =>
        {
            await _goodsReceivalService.DeleteItemFromGoodsReceival(cartLine.Id);

        }, 150);
    });

    /// <summary>
    /// Rebuilt on every read, with the put on hold button first and the base class's buttons after
    /// it. Its command pauses the cart, closes the sheet, then goes to the root page without asking
    /// for confirmation.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            BottomSheetButtonModel putOnHold = new BottomSheetButtonModel
            {
                IconFont = "\uE035",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["PutOnHold"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await _goodsReceivalService.PauseCart();
                    await _popupService.PopAsync(true);
                    await _navigationService.GoBackToRoot(true);
                })
            };

            return [putOnHold, .. base.SettingsButtons];
        }
    }

    /// <summary>
    /// Only GoodsReceivalManualCartModel carts belong to this page.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart) => cart is GoodsReceivalManualCartModel;

    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (ItemCartLineModel cartLineModel) =>
    {
        // Nothing is sent when the edited quantity equals the stored one; an edited quantity of
        // zero deletes the line instead of updating it.
        if (cartLineModel is null ||
            cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            return;

        if (cartLineModel.Quantity.NewQuantity == decimal.Zero)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            }, 150);
            return;
        }

        // After the service update, the base command runs with a null parameter.
        await SetNewQuanity(cartLineModel);

        base.SetCartLineQuantityCommand.Execute(null);
    });

    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (ItemCartLineModel cartLineModel) =>
    {
        // IsBusy blocks repeated taps while an update is in flight and is reset in the finally
        // block. With the keyboard open, a tap only hides it and changes nothing.
        if (IsBusy || cartLineModel == null)
            return;

        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;

        try
        {
            await _dependencies.PopupService.LoadingIndicator(async () =>
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    // Adds one to the edited quantity, not the stored one: a line with NewQuantity
                    // 3 is sent as 4, together with the item's unit of measure.
                    await _goodsReceivalService.UpdateCartLineInGoodsReceival(cartLineModel.Id, cartLineModel.Quantity.NewQuantity + decimal.One, cartLineModel.Item?.UnitOfMeasure);
                }, 150);
            }, 150);
        }
        finally
        {
            IsBusy = false;
        }
    });

    public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel>(async (ItemCartLineModel cartLineModel) =>
    {
        if (IsBusy || cartLineModel == null)
            return;

        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;

        try
        {
            // The delete test uses the stored Quantity while the update below uses NewQuantity:
            // Quantity 1 deletes the line, while Quantity 5 with NewQuantity 5 is sent as 4. The
            // early return still passes through finally, so IsBusy is cleared.
            if (cartLineModel.Quantity.Quantity <= decimal.One)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                }, 150);

                return;
            }

            await _popupService.LoadingIndicator(async () =>
            {
                await _goodsReceivalService.UpdateCartLineInGoodsReceival(cartLineModel.Id, cartLineModel.Quantity.NewQuantity - decimal.One, cartLineModel.Item?.UnitOfMeasure);
            }, 150);
        }
        finally
        {
            IsBusy = false;
        }
    });

    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _goodsReceivalService.UpdateCartLineInGoodsReceival(cartLineModel.Id, cartLineModel.Quantity.NewQuantity, cartLineModel.Item?.UnitOfMeasure);
        }, 150);
    }

    private async Task PutOnHoldCart()
    {
        // Only an explicit true pauses the cart; false or null from the dialog leaves the user on
        // this page.
        bool? dialogResult = await _dependencies.PopupManager.AskAboutPutOnHold();

        if (dialogResult == true)
        {
            await _goodsReceivalService.PauseCart();
            await _navigationService.GoBackToRoot(true);
        }
    }

    public override async Task UpdateCartLinePrices()
    {
        // Totals are recomputed only after the service's price update has finished.
        await _popupService.LoadingIndicator(_goodsReceivalService.UpdateCartLinePrices, 150);

        TotalPrice = CalculatePriceOfCart();
        TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
    }
}
