/*
 * Drives the stock transaction cart page, where each cart command sends a quantity change or a
 * deletion for one item to the stock transaction service inside a loading indicator. Quantities
 * are sent as the line's QuantityDiff. Increase and decrease send that diff plus or minus one,
 * while setting a quantity sends the diff already held on the line. Scanned codes are resolved to
 * an item, which either raises an existing line or goes through the item addition flow. A line
 * that would reach zero is removed through the delete command instead of being sent a new diff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreApp.Services.Popup;
using InStoreApp.Services.SearchResult;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Reasoncodes;
using InStoreBackend.Contracts.Scanning;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Services;
using Microsoft.Extensions.Logging;
using Mopups.Services;
using InStoreApp.Resources.Styles;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction;

public class StockTransactionPageModel : ItemTransactionPageModel
{
    private IStockTransactionService _stockTransactionService;
    public override bool IsReasonCodeNeeded { get; set; }

    /// <summary>
    /// Opens the reason code editor for the line's item with its current reason code, quantity,
    /// action code and the page's transaction type. A line without an item is ignored, and a new
    /// command object is built on every read of this property.
    /// </summary>
    public override AsyncCommand<StockTransactionCartLineModel> SetReasonCodesCommand =>
        new(async cartLineModel =>
        {
            if (cartLineModel == null || cartLineModel.Item == null) return;
            var item = cartLineModel.Item;
            await _itemAddition.EditReasonCode(new SimpleItem(item.ItemIdentifier) { Id = item.Id, Name = item.Name },
                cartLineModel.ReasonCode, cartLineModel.Quantity, Transactiontype, cartLineModel.ActionCode);
        });


    /// <summary>
    /// Runs OnDisappearing first and only then navigates back to the root page.
    /// </summary>
    public override AsyncCommand BackCommand => new(async () =>
    {
        OnDisappearing();
        await _navigationService.GoBackToRoot(true);
    });

    public override AsyncCommand<SimpleItem> AddItemCommand => new(async item => { await _itemAddition.Add(item); });

    #region Cart Line Item Commands
    public override AsyncCommand<StockTransactionCartLineModel> IncreaseCartLineQuantityCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null) return;
        
        // While the keyboard is open, a tap only hides it and leaves the quantity unchanged.
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }
        
        // Sends the resulting diff rather than an increment, so a line with QuantityDiff 2 sends
        // 3.
        await _popupService.LoadingIndicator(async () => 
            await _stockTransactionService.AddItemToStockTransaction(cartLineModel.Item.Id, cartLineModel.ReasonCode.Id, 
                cartLineModel.ActionCode.Id, cartLineModel.Quantity.QuantityDiff + 1),
            150);
    });

    public override AsyncCommand<StockTransactionCartLineModel> DecreaseCartLineQuantityCommand => new(async cartLineModel =>
    {
        // Does nothing when the line already shows zero or less.
        if (cartLineModel is null || cartLineModel.Quantity.Quantity <= 0) return;
        
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }
        
        // Do a last action of reducing the quantity to 0, removes the cartline. equivalent of deleting the cartline
        if (cartLineModel.Quantity.Quantity == 1 && cartLineModel.Quantity.QuantityDiff == 0)
        {
            // For example, Quantity 1 with QuantityDiff 0 goes through DeleteItemCommand instead
            // of sending a diff of -1.
            await _popupService.LoadingIndicator(async () => 
                await DeleteItemCommand.ExecuteAsync(cartLineModel), 150);
        }
        else{
             // Otherwise the diff drops by one, so a line with QuantityDiff 0 and Quantity 3 sends
             // -1.
             await _popupService.LoadingIndicator(async () => 
            await _stockTransactionService.AddItemToStockTransaction(cartLineModel.Item.Id, cartLineModel.ReasonCode.Id, 
                cartLineModel.ActionCode.Id, cartLineModel.Quantity.QuantityDiff - 1),
                150);
        }
    });

    public override AsyncCommand<StockTransactionCartLineModel> SetCartLineQuantityCommand => new(async cartLineModel =>
    {
        // No request is made when the typed NewQuantity equals the current Quantity.
        if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity) return;
        // Do a last action of reducing the quantity to 0, removes the cartline. equivalent of deleting the cartline
        if (cartLineModel.Quantity.NewQuantity == 0)
        {
            // A zero quantity is routed to deletion, and the early return keeps the base command
            // from running.
            await _popupService.LoadingIndicator(async () => 
                await DeleteItemCommand.ExecuteAsync(cartLineModel), 150);
            return;
        }
       
        // Remove the diff of the old quantity and add the diff of the new 
        await SetNewQuanity(cartLineModel);
        // The base command starts only after the service call has finished, and it is fired with
        // Execute rather than awaited.
        base.SetCartLineQuantityCommand.Execute(null);
    });

    /// <summary>
    /// Sends the line's QuantityDiff as it stands and does not derive it from NewQuantity itself.
    /// </summary>
    private Task SetNewQuanity(StockTransactionCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () => await _stockTransactionService.AddItemToStockTransaction(cartLineModel.Item.Id,
            cartLineModel.ReasonCode.Id, cartLineModel.ActionCode.Id, cartLineModel.Quantity.QuantityDiff),
            150);
    }

    /// <summary>
    /// Adds a delete entry to the base bottom sheet buttons, which deletes the line and then closes
    /// the popup. If the base returns null, a list holding only the delete button is returned.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        List<BottomSheetButtonModel> buttons = base.CreateBottomSheetButtons(cartLineModel);
        BottomSheetButtonModel deleteButton = new()
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["DeleteItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                await _popupService.PopAsync(true);
            })
        };
        buttons?.Add(deleteButton);
        return buttons ?? [deleteButton];
    }

    public override AsyncCommand<ItemCartLineModel> ItemSettingsCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null) return;

        // The buttons are built for the tapped line at the moment the sheet is pushed.
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel
            => actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel), true);
    });

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async cartLine =>
    {
        if (cartLine == null) return;
        // Only the item id is passed, so the line's reason and action codes are not sent with the
        // deletion.
        await _popupService.LoadingIndicator(async () => await _stockTransactionService.DeleteItemFromStockTransaction(cartLine.Item.Id),
            150);
    });
    #endregion
    public override bool IsCartCompatible(ItemCartModel cart)
    {
        // Only stock transaction carts are accepted by this page.
        return cart is StockTransactionCartModel;
    }

    protected override async Task HandleItemScanned(string scanData, TransactionType? transactiontype = null)
    {
        // A null scan is ignored. Otherwise the item is added or raised, and a popup is closed
        // afterwards.
        if (scanData == null) return;
        await CheckExistingLinesAndAddItem(scanData);
        await _popupService.PopAsync(true);
    }

    private async Task CheckExistingLinesAndAddItem(string identifier)
    {
        var item = await _itemDetailsService.GetSimpleItem(identifier);
        // An identifier that resolves to no item stops here without any message.
        if (item == null) return;
        // Matches on item id only. An existing stock line for that item is raised by one instead
        // of a second line being added.
        var itemCartLine = CartLines.FirstOrDefault(x => x.Item.Id == item.Id);
        if (itemCartLine is StockTransactionCartLineModel cartLine)
        {
            await IncreaseCartLineQuantityCommand.ExecuteAsync(cartLine);
            return;
        }

        // New items go through the item addition flow under a loading indicator.
        await _popupService.LoadingIndicator(async () => await _itemAddition.Add(item), 150);
    }

    public override async Task UpdateCartLinePrices()
    {
        // The service refreshes the line prices first, so the total recalculated afterwards uses
        // the updated lines.
        await _popupService.LoadingIndicator(_stockTransactionService.UpdateCartLinePrices, 150);
        
        TotalPrice = CalculatePriceOfCart();
    }
}
