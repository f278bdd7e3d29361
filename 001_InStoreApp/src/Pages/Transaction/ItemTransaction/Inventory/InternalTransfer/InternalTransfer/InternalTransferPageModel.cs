/*
 * Page model for an internal transfer that is in progress, with commands to change line
 * quantities, delete lines, add scanned items and finish the cart. Each quantity change goes to
 * the internal transfer service as the line's id, reason code id, target quantity and unit of
 * measure, and runs inside a loading indicator. A scanned item that is already in the cart
 * increments its existing line, and any other item is added through item addition. Finishing
 * requires at least one line, refreshes prices first when totals are shown, and then opens the
 * finish page with the destination store name, the total and the displayed line count.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;

public class InternalTransferPageModel : ItemTransactionPageModel
{
    private readonly IInternalTransferService _internalTransferService;

    /// <summary>
    /// Null whenever the base Cart holds another cart type; IsCartCompatible accepts only
    /// InternalTransferCartModel.
    /// </summary>
    private InternalTransferCartModel? InternalTransferCart => Cart as InternalTransferCartModel;

    public InternalTransferPageModel(TransactionPageDependencies dependencies, IInternalTransferService internalTransferService)
        : base(dependencies)
    {
        _internalTransferService = internalTransferService;
    }

    /// <summary>
    /// Shown as the subtitle and copied to the finish page; nothing in this class assigns it.
    /// </summary>
    public string DestinationStoreName { get; set; }

    public override string Title => LanguageService.Instance["Transaction_InternalTransfer"];
    public override string Action => LanguageService.Instance["Action_Counted"];
    public override string SubTitle => DestinationStoreName;
    public override string TransactionPlaceholderText => LanguageService.Instance["ListPlaceholder_InternalTransfer"];
    public override bool IsReasonCodeNeeded { get; set; }
    /// <summary>
    /// Editing a line's quantity opens the reason code and quantity editor through
    /// SetQuantityForLine.
    /// </summary>
    public override AsyncCommand<InternalTransferCartLineModel?> SetQuantityOfLine => new(SetQuantityForLine);

    /// <summary>
    /// Going back runs the base DeleteCartCommand instead of plain navigation.
    /// </summary>
    public override AsyncCommand BackCommand => new(() => DeleteCartCommand.ExecuteAsync());

    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        // An empty cart only shows an information popup and never reaches the finish page.
        if (Cart.Lines.Count == 0)
        {
            await _dependencies.PopupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_InternalTransfer"],
                LanguageService.Instance["Ok"]);
        }
        else
        {
            await _dependencies.PopupService.LoadingIndicator(async () =>
            {
                // Prices are refreshed before TotalPrice is recomputed, so the finish page
                // receives a current total.
                if (ShowTotal)
                {
                    await _internalTransferService.UpdateCartLinePrices();
                    TotalPrice = CalculatePriceOfCart();
                }

                await _dependencies.NavigationService.NavigateTo<InternalTransferFinishPageModel>(
                    pageModel =>
                    {
                        pageModel.DestinationStoreName = DestinationStoreName;
                        pageModel.TotalPrice = TotalPrice;
                        // This passes the displayed line count, which can differ from
                        // Cart.Lines.Count.
                        pageModel.DisplayedLinesCount = DisplayedLines.Count;
                    }, true);
            });
        }
    });

    public override AsyncCommand<ItemCartLineModel?> IncreaseCartLineQuantityCommand => new(
        async (ItemCartLineModel? cartLineModel) =>
        {
            // The IsBusy flag drops taps that arrive while an update is still running, and lines
            // of any other type are ignored.
            if (IsBusy || cartLineModel is not InternalTransferCartLineModel internalCartLine)
                return;

            // While the keyboard is open, a tap only hides it and leaves the quantity unchanged.
            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            IsBusy = true;

            try
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await _dependencies.PopupService.LoadingIndicator(async () =>
                    {
                        // The target is the pending NewQuantity plus one, so a NewQuantity of 3 is
                        // sent as 4.
                        await _internalTransferService.UpdateCartLineInInternalTransfer(internalCartLine.Id, internalCartLine.ReasonCode?.Id,
                            internalCartLine.Quantity.NewQuantity + Decimal.One, internalCartLine.Item?.UnitOfMeasure);
                    });
                });
            }
            finally
            {
                // IsBusy is reset even when the service call throws, so later taps are not
                // blocked.
                IsBusy = false;
            }
        });

    public override AsyncCommand<ItemCartLineModel?> DecreaseCartLineQuantityCommand => new(
        async (ItemCartLineModel? cartLineModel) =>
        {
            if (IsBusy || cartLineModel is not InternalTransferCartLineModel internalCartLine)
                return;

            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible == true)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            IsBusy = true;

            try
            {
                // A decrease that would reach zero deletes the line instead. For example, Quantity
                // 1 deletes the line, while Quantity 2 sends NewQuantity minus one.
                if (cartLineModel.Quantity.Quantity <= Decimal.One)
                {
                    await _dependencies.PopupService.LoadingIndicator(async () =>
                    {
                        await DeleteItemCommand.ExecuteAsync(cartLineModel);
                    });

                    return;
                }

                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await _internalTransferService.UpdateCartLineInInternalTransfer(internalCartLine.Id,
                        internalCartLine.ReasonCode?.Id, internalCartLine.Quantity.NewQuantity - decimal.One,
                        internalCartLine.Item?.UnitOfMeasure);
                });
            }
            finally
            {
                IsBusy = false;
            }
        });

    public override AsyncCommand<ItemCartLineModel?> SetCartLineQuantityCommand => new(async cartLineModel =>
    {
        // Null lines and unchanged quantities make no service call.
        if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity) return;

        // Entering zero deletes the line rather than sending a zero quantity.
        if (cartLineModel.Quantity.NewQuantity == decimal.Zero)
        {
            await _dependencies.PopupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });

            return;
        }

        await SetNewQuanity(cartLineModel);

        // The base command runs only after the service update has been awaited.
        base.SetCartLineQuantityCommand.Execute(null);
    });

    private Task SetNewQuanity(CartLineModel? cartLineModel)
    {
        // Lines that are not internal transfer lines get a completed task and no update.
        if (cartLineModel is not InternalTransferCartLineModel internalCartLine) return Task.CompletedTask;

        return _dependencies.PopupService.LoadingIndicator(async () =>
        {
            await _internalTransferService.UpdateCartLineInInternalTransfer(internalCartLine.Id,
                internalCartLine.ReasonCode?.Id, internalCartLine.Quantity.NewQuantity, internalCartLine.Item?.UnitOfMeasure);
        });
    }

    public override AsyncCommand<ItemCartLineModel?> LineSettingsCommand => new(async cartLineModel =>
    {
        if (cartLineModel is null) return;

        await _dependencies.PopupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        });
    });

    public override AsyncCommand<ItemCartLineModel?> DeleteItemCommand => new(async cartLine =>
    {
        if (cartLine is null) return;

        await _dependencies.PopupService.LoadingIndicator(async () =>
        {
            await _internalTransferService.DeleteItemFromInternalTransfer(cartLine.Id);
        });
    });

    public override bool IsCartCompatible(CartModel cart) => cart is InternalTransferCartModel;

    protected override async Task HandleItemScanned(string? scanData, TransactionType? transactionType = null)
    {
        // A null scan is ignored, and the open modal is closed before the item is looked up.
        if (scanData is null) return;
        await _dependencies.NavigationService.PopModal(true);
        await CheckExistingLinesAndAddItem(scanData);
    }

    private async Task CheckExistingLinesAndAddItem(string identifier)
    {
        // An identifier that resolves to no item changes nothing.
        var item = await _itemDetailsService.GetSimpleItem(identifier);
        if (item is null) return;

        // Lines are matched by item Id, so scanning the same item again increments its line
        // instead of adding a duplicate; that command's busy and keyboard checks still apply.
        var matchedModel = InternalTransferCart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);
        if (matchedModel is not null)
        {
            await IncreaseCartLineQuantityCommand.ExecuteAsync(matchedModel);
            return;
        }

        await _popupService.LoadingIndicator(async () => { await _itemAddition.Add(item); });
    }

    /// <summary>
    /// Refreshes prices through the service, then recomputes the total from the updated lines.
    /// </summary>
    public override async Task UpdateCartLinePrices()
    {
        await _popupService.LoadingIndicator(_internalTransferService.UpdateCartLinePrices);

        TotalPrice = CalculatePriceOfCart();
    }

    private async Task SetQuantityForLine(InternalTransferCartLineModel? cartLineModel)
    {
        // A line without an item cannot be edited, so it is skipped.
        if (cartLineModel?.Item is null) return;

        var lineItem = cartLineModel.Item;
        // Builds a SimpleItem from the line's stored item data, so the editor gets the line's id,
        // name and unit of measure.
        var simpleItem = new SimpleItem(lineItem.ItemIdentifier)
        {
            Id = lineItem.Id,
            Name = lineItem.Name,
            UnitOfMeasure = lineItem.UnitOfMeasure
        };

        // The editor starts from the line's current reason code and quantity.
        await _dependencies.ItemAddition.EditReasonCode(simpleItem, cartLineModel.ReasonCode, cartLineModel.Quantity,
            TransactionType, null);
    }
}
