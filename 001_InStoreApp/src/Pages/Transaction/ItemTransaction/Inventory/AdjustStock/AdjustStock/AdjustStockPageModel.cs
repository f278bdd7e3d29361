/*
 * Drives the stock adjustment cart page. Quantity changes, reason code edits and deletions go to
 * the adjust stock service inside a loading indicator. Finishing is blocked when the cart is empty
 * or holds a line with a zero quantity. A scan either raises the quantity of the line that already
 * holds that item or adds the item as a new line. Increase and decrease share an IsBusy flag and a
 * keyboard guard: a tap while busy is dropped, and a tap while the keyboard is open only closes
 * it. Finishing may refresh prices and totals, then passes them and the displayed line count to
 * the finish page.
 */
using System.Globalization;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.Language;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStock;

public class AdjustStockPageModel : ItemTransactionPageModel
{
    private readonly IAdjustStockService _adjustStockService;
    private readonly IStockInfoService _stockInfoService;

    /// <summary>
    /// Cart seen as a stock adjustment cart; the as cast gives null when Cart holds any other cart
    /// type.
    /// </summary>
    private StockAdjustmentCartModel? StockAdjustmentCart => Cart as StockAdjustmentCartModel;

    public AdjustStockPageModel(TransactionPageDependencies dependencies, IAdjustStockService adjustStockService,
        IStockInfoService stockInfoService) : base(dependencies)
    {
        _adjustStockService = adjustStockService;
        _stockInfoService = stockInfoService;
    }

    public override string Title => LanguageService.Instance["Transaction_StockAdjustment"];

    public override string Action => LanguageService.Instance["Action_Counted"];

    public override bool IsReasonCodeNeeded { get; set; }
    /// <summary>
    /// Each read of these expression-bodied command properties builds a new command instance. This
    /// one reopens reason code editing for a line. It rebuilds the item description from the line's
    /// item and passes on the line's reason code, its quantity and the page's transaction type. A
    /// line without an item is ignored.
    /// </summary>
    public override AsyncCommand<StockAdjustmentCartLineModel> SetQuantityOfLine => new(async (cartLineModel) =>
    {
        if (cartLineModel is { Item: { } })
        {
            var item = cartLineModel.Item;

            await _dependencies.ItemAddition.EditReasonCode(
                new(item.ItemIdentifier)
                {
                    Id = item.Id,
                    Name = item.Name,
                    UnitOfMeasure = item.UnitOfMeasure,
                },
                cartLineModel.ReasonCode!,
                cartLineModel.Quantity,
                TransactionType);
        }
    });

    public override AsyncCommand BackCommand => new AsyncCommand(() => DeleteCartCommand.ExecuteAsync());
    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        // The empty check comes first, so the zero quantity check below never runs on an empty
        // cart.
        if (Cart.Lines.Count == 0)
        {
            await _dependencies.PopupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_AdjustStock"],
                LanguageService.Instance["Ok"],
                true);
            return;
        }

        // Any single line whose NewQuantity is zero blocks finishing, even when every other line
        // is valid.
        if (StockAdjustmentCart.Lines.Any(x => x.Quantity.NewQuantity == 0))
        {
            await _dependencies.PopupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["Transaction_StockAdjustment_with_zero"],
                LanguageService.Instance["Ok"],
                true);
            return;
        }

        await _dependencies.PopupService.LoadingIndicator(async () =>
        {
            // Prices are refreshed and totals recomputed only when totals are shown. Otherwise the
            // finish page gets whatever TotalPrice and TotalPriceAfterPromotion already hold.
            if (ShowTotal)
            {
                await _adjustStockService.UpdateCartLinePrices();
                TotalPrice = CalculatePriceOfCart();
                TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
            }

            await _dependencies.NavigationService.NavigateTo<AdjustStockFinishPageModel>(pagemodel =>
            {
                pagemodel.TotalPrice = TotalPrice;
                pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                // The finish page shows this count as its item line row.
                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
            }, true);
        });
    });

    public override AsyncCommand<StockAdjustmentCartLineModel> IncreaseCartLineQuantityCommand => new(async (StockAdjustmentCartLineModel cartLineModel) =>
    {
        // A line without a reason code cannot be updated, because the service call needs the
        // reason code's Id.
        if (IsBusy || cartLineModel?.ReasonCode is null)
        {
            return;
        }

        // While the keyboard is open, the tap only closes it and the quantity stays unchanged.
        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // IsBusy is reset in finally, so an update that throws does not cause later taps to be
        // ignored.
        IsBusy = true;
        try
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _adjustStockService.UpdateCartLineInStockAdjustment(
                    cartLineModel.Id,
                    cartLineModel.ReasonCode.Id,
                    cartLineModel.Quantity.NewQuantity + 1,
                    cartLineModel.Item?.UnitOfMeasure);
            });
        }
        finally
        {
            IsBusy = false;
        }
    });

    public override AsyncCommand<StockAdjustmentCartLineModel> DecreaseCartLineQuantityCommand => new(
        async (StockAdjustmentCartLineModel cartLineModel) =>
        {
            const int qty = 1;

            if (IsBusy || cartLineModel?.ReasonCode is null)
            {
                return;
            }

            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            // Example: with stock 5 and NewQuantity -4, 5 + -4 - 1 = 0, so the decrease goes
            // ahead. With NewQuantity -5 the result is -1 and the error popup is shown instead. If
            // the lookup yields a null stock, the lifted comparison is false and the decrease is
            // allowed.
            var stock = (await _stockInfoService.GetItemStock(cartLineModel.Item.Id,
                _appState.CurrentStore.State.StoreNumber))?.Stock;
            if ((stock + cartLineModel.Quantity.NewQuantity) - qty < 0)
            {
                await _popupService.DisplayInformationPopup(
                    LanguageService.Instance["Error"],
                    LanguageService.Instance["Transaction_StockAdjustment_Negative_Message"],
                    LanguageService.Instance["Ok"],
                    true);

                return;
            }

            IsBusy = true;
            try
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await _adjustStockService.UpdateCartLineInStockAdjustment(
                        cartLineModel.Id,
                        cartLineModel.ReasonCode.Id,
                        cartLineModel.Quantity.NewQuantity - 1,
                        cartLineModel.Item?.UnitOfMeasure);
                });
            }
            finally
            {
                IsBusy = false;
            }
        });

    public override AsyncCommand<StockAdjustmentCartLineModel> SetCartLineQuantityCommand => new(
        async (StockAdjustmentCartLineModel cartLineModel) =>
        {
            // No change
            if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            {
                return;
            }

            // A quantity of zero is treated as removal and goes through DeleteItemCommand, which
            // asks the user to confirm. If the user declines, nothing is sent to the service.
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                });
                return;
            }

            // The new quantity is sent to the service first; the base command runs only
            // afterwards, with a null parameter.
            await SetNewQuanity(cartLineModel);
            base.SetCartLineQuantityCommand.Execute(null);
        });

    private Task SetNewQuanity(StockAdjustmentCartLineModel cartLineModel)
    {
        // Without a reason code nothing is sent and the returned task is already complete.
        if (cartLineModel.ReasonCode == null)
        {
            return Task.CompletedTask;
        }

        return _dependencies.PopupService.LoadingIndicator(async () =>
        {
            await _adjustStockService.UpdateCartLineInStockAdjustment(cartLineModel.Id,
                cartLineModel.ReasonCode.Id, cartLineModel.Quantity.NewQuantity, cartLineModel.Item?.UnitOfMeasure);
        });
    }

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel == null)
        {
            return;
        }

        // Opens an actions bottom sheet whose buttons are built for the tapped line.
        await _dependencies.PopupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        }, true);
    });

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(
        async (ItemCartLineModel? cartLine) =>
        {
            if (cartLine == null)
            {
                return;
            }

            // The item is deleted only when the decision popup returns true; false or null
            // cancels.
            if (await _popupService.DisplayDecisionPopup(
                    LanguageService.Instance["DeleteStockAdjustment_Item"] + "?",
                    string.Format(CultureInfo.CurrentCulture,
                        LanguageService.Instance["TransactionItem_Remove_Confirmation"],
                        cartLine.Item?.Name),
                    LanguageService.Instance["DeleteStockAdjustment_Item"],
                    LanguageService.Instance["Cancel"]) == true)
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await _adjustStockService.DeleteItemFromStockAdjustment(cartLine.Id);
                });
            }
        });

    public override bool IsCartCompatible(CartModel cart)
    {
        return cart is StockAdjustmentCartModel;
    }

    protected override async Task HandleItemScanned(string scanData,
        TransactionType? transactiontype = null)
    {
        if (scanData == null)
        {
            return;
        }

        // The open modal is closed before the scanned code is looked up.
        await _dependencies.NavigationService.PopModal(true);
        await CheckExistingLinesAndAddItem(scanData);
    }

    /// <summary>
    /// An identifier that finds no item is ignored without a message. An item that already has a
    /// line goes through IncreaseCartLineQuantityCommand, so it gets +1 under the same busy, reason
    /// code and keyboard guards. Otherwise the item is added as a new line.
    /// </summary>
    private async Task CheckExistingLinesAndAddItem(string identifier)
    {
        var item = await _dependencies.ItemDetailsService.GetSimpleItem(identifier);
        if (item is null)
        {
            return;
        }

        var existingLine = StockAdjustmentCart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);
        if (existingLine is not null)
        {
            await IncreaseCartLineQuantityCommand.ExecuteAsync(existingLine);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _itemAddition.Add(item);
        });
    }

    public override async Task UpdateCartLinePrices()
    {
        // Totals are recomputed only after the service price refresh has finished.
        await _popupService.LoadingIndicator(_adjustStockService.UpdateCartLinePrices);

        TotalPrice = CalculatePriceOfCart();
        TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
    }
}
