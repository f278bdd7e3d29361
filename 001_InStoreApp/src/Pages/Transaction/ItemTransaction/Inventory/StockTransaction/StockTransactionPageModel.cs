/*
 * Lets the user edit a stock transaction cart in which every line carries a reason code and an
 * action code. The base item-transaction commands are overridden so that quantity changes,
 * deletions and scanned items go through the stock transaction service, each call wrapped in a
 * loading indicator. The increase and decrease commands share the IsBusy guard, and while the
 * keyboard is showing they only dismiss it. A scanned item that already has a line raises that
 * line by one through the increase command; any other item is added through the item-addition
 * helper. Back deletes the whole cart.
 */
using System.Linq;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Input;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.Alerts.DecisionAlert;
using LibMobileMaui.Controls.BottomSheet;
using CoreConstants = InStoreApp.Infrastructure.Constants;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Models.Item;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction;

public class StockTransactionPageModel : ItemTransactionPageModel
{
    /// <summary>
    /// Every cart-line update, deletion and price refresh on this page goes through this service.
    /// </summary>
    private IStockTransactionService _stockTransactionService;
    /// <summary>
    /// The `as` cast gives null when Cart is not a stock cart, so this relies on IsCartCompatible
    /// having accepted only StockTransactionCartModel.
    /// </summary>
    private StockTransactionCartModel StockTransactionCart => Cart as StockTransactionCartModel;

    public StockTransactionPageModel(TransactionPageDependencies dependencies, IStockTransactionService stockTransactionService)
        : base(dependencies)
    {
        _stockTransactionService = stockTransactionService;
    }


    public override bool IsReasonCodeNeeded { get; set; }

    /// <summary>
    /// Despite its name, this opens the reason-code editor instead of setting a number. It passes a
    /// SimpleItem copied from the line's item, together with the line's current reason code,
    /// quantity and action code. Lines without an item are ignored.
    /// </summary>
    public override AsyncCommand<StockTransactionCartLineModel> SetQuantityOfLine
    {
        get
        {
            return new AsyncCommand<StockTransactionCartLineModel>(async (cartLineModel) =>
            {
                if (cartLineModel?.Item != null)
                {
                    await _itemAddition.EditReasonCode(
                            new SimpleItem(cartLineModel.Item.ItemIdentifier)
                            {
                                Id = cartLineModel.Item.Id,
                                Name = cartLineModel.Item.Name,
                                UnitOfMeasure = cartLineModel.Item.UnitOfMeasure,
                                BaseIngredientQuantity = cartLineModel.Item.BaseIngredientQuantity
                            }, 
                            cartLineModel.ReasonCode,
                            cartLineModel.Quantity,
                            TransactionType,
                            cartLineModel.ActionCode);
                }
            });
        }
    }
    public override AsyncCommand BackCommand
    {
        get
        {
            // Leaving the page discards the cart through DeleteCartCommand instead of keeping it.
            return new AsyncCommand(() => DeleteCartCommand.ExecuteAsync());
        }
    }

    public override AsyncCommand<StockTransactionCartLineModel> IncreaseCartLineQuantityCommand
    {
        get
        {
            // Each read of the property builds a new command. Lines missing a reason or action
            // code are skipped because their ids are required by the update call.
            return new AsyncCommand<StockTransactionCartLineModel>(async (cartLineModel) =>
            {
                if (IsBusy || cartLineModel?.ReasonCode == null || cartLineModel?.ActionCode == null)
                {
                    return;
                }

                // When the keyboard is open, the tap only hides it, so a second tap is needed to
                // change the quantity.
                if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
                {
                    HideKeyboardCommand.Execute(null);
                    return;
                }

                // IsBusy is set before the try block so the finally always clears it, even if the
                // service throws. Taps that arrive while it is set return at the guard above.
                IsBusy = true;
                try
                {
                    await _popupService.LoadingIndicator(async () =>
                    {
                        // The service receives the absolute new quantity, not a delta. For
                        // example, a stored Quantity of 3 sends 4.
                        await _stockTransactionService.UpdateCartLineInStockTransaction(cartLineModel.Id,
                            cartLineModel.ReasonCode.Id,
                            cartLineModel.ActionCode.Id,
                            cartLineModel.Quantity.Quantity + 1M,
                            cartLineModel.Item?.UnitOfMeasure);
                    });
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
    }
    public override AsyncCommand<StockTransactionCartLineModel> DecreaseCartLineQuantityCommand
    {
        get
        {
            return new AsyncCommand<StockTransactionCartLineModel>(async (cartLineModel) =>
            {
                if (IsBusy || cartLineModel is null || cartLineModel.Quantity.Quantity <= 0)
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
                    // Stepping down from 1 removes the line instead of storing zero. For example,
                    // Quantity 1 calls DeleteItemCommand, while NewQuantity 3 sends 2 below.
                    if (cartLineModel.Quantity.Quantity <= 1)
                    {
                        await _popupService.LoadingIndicator(async () =>
                        {
                            await DeleteItemCommand.ExecuteAsync(cartLineModel);
                        });

                        return;
                    }

                    await _popupService.LoadingIndicator(async () =>
                    {
                        await _stockTransactionService.UpdateCartLineInStockTransaction(cartLineModel.Id,
                            cartLineModel.ReasonCode.Id,
                            cartLineModel.ActionCode.Id,
                            cartLineModel.Quantity.NewQuantity - 1M,
                            cartLineModel.Item?.UnitOfMeasure);
                    });
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
    }
    public override AsyncCommand<StockTransactionCartLineModel> SetCartLineQuantityCommand
    {
        get
        {
            return new AsyncCommand<StockTransactionCartLineModel>(async (cartLineModel) =>
            {
                // Nothing is sent when the entered value matches the stored quantity.
                if(cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
                {
                    return;
                }

                // An entered zero is treated as removing the line.
                if (cartLineModel.Quantity.NewQuantity == 0)
                {
                    await _popupService.LoadingIndicator(async () =>
                    {
                        await DeleteItemCommand.ExecuteAsync(cartLineModel);
                    });

                    return;
                }

                // The new quantity is stored first, and then the base command runs with a null
                // parameter.
                await SetNewQuanity(cartLineModel);
                base.SetCartLineQuantityCommand.Execute(null);
            });
        }
    }
    /// <summary>
    /// Sends NewQuantity unchanged inside a loading indicator. The returned Task lets callers await
    /// completion.
    /// </summary>
    private Task SetNewQuanity(StockTransactionCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () =>
        {
            await _stockTransactionService.UpdateCartLineInStockTransaction(cartLineModel.Id,
                                cartLineModel.ReasonCode.Id,
                                cartLineModel.ActionCode.Id,
                                cartLineModel.Quantity.NewQuantity,
                                cartLineModel.Item?.UnitOfMeasure);
        });
    }

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand
    {
        get
        {
            return new AsyncCommand<ItemCartLineModel>(async (cartLineModel) =>
            {
                if (cartLineModel is null)
                {
                    return;
                }

                // The bottom sheet receives the line's buttons from CreateBottomSheetButtons.
                await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
                {
                    actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
                });

            });
        }
    }


    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand
    {
        get
        {
            return new AsyncCommand<ItemCartLineModel>(async (cartLine) =>
            {
                if(cartLine is null)
                {
                    return;
                }
                await _popupService.LoadingIndicator(async () =>
                {
                    // Stock lines are deleted by item id, not by line id.
                    await _stockTransactionService.DeleteItemFromStockTransaction(cartLine.Item.Id);
                });
            });
        }
    }

    public override bool IsCartCompatible(CartModel cart)
    {
        return cart is StockTransactionCartModel;
    }

    protected override async Task HandleItemScanned(string scanData, TransactionType? transactiontype = null)
    {
        // Null scan data is ignored. Otherwise the top popup is closed before the item lookup
        // starts.
        if(scanData is null)
        {
            return;
        }

        await _popupService.PopAsync();
        await CheckExistingLinesAndAddItem(scanData);
    }

    private async Task CheckExistingLinesAndAddItem(string identifier)
    {
        // An identifier that resolves to no item ends the method silently.
        var item = await _itemDetailsService.GetSimpleItem(identifier);
        if (item is null)
        {
            return;
        }
        // Lines are matched by item id. Reusing the increase command means its busy, code and
        // keyboard guards also apply to scans.
        var existingLine = StockTransactionCart.Lines.FirstOrDefault(x => x.Item.Id ==  item.Id);
        if(existingLine != null)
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
        // Prices are refreshed by the service before the totals are recomputed from the cart, so
        // the totals reflect the updated prices.
        await _popupService.LoadingIndicator(_stockTransactionService.UpdateCartLinePrices);
        TotalPrice = CalculatePriceOfCart();
        TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
    }
}
