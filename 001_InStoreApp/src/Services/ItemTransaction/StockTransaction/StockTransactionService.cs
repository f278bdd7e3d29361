/*
 * Runs the lifecycle of a stock transaction cart: start or resume, add, update and remove lines,
 * refresh prices, submit, delete. Each backend call goes through the base class's HandleApiCall,
 * and a null result counts as failure: the method returns false and leaves the app-state cart as
 * it was. On success, the cart the backend returns is converted with
 * StockTransactionCartModel.FromBackendCart and stored in appState.Cart. Submitting or deleting
 * resets that cart instead. Starting a transaction first checks paused carts of the same type,
 * which the user must resume or discard before a new cart is created.
 */
namespace InStoreApp.Services.ItemTransaction.StockTransaction;

using System;
using System.Linq;
using System.Threading.Tasks;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.StockTransaction;
using InStoreApp.Services.Carts;
using InStoreBackend.Client.StockTransactionApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.StockTransaction.Requests;
using Language;

public class StockTransactionService : InStoreApiService, IStockTransactionService
{
    private readonly IAppState appState;
    private readonly IPopupService popupService;
    private readonly ISamplePopups samplePopups;
    private readonly IStockTransactionApiClient stockTransactionApi;
    private readonly ICartService cartService;

    public StockTransactionService(IAppState appState,
        IErrorPopupManager errorPopupManager,
        IPopupService popupService,
        ISamplePopups samplePopups,
        IStockTransactionApiClient stockTransactionApi,
        ICartService cartService,
        ILogger<StockTransactionService> logger)
        : base(errorPopupManager, logger)
    {
        this.appState = appState;
        this.popupService = popupService;
        this.samplePopups = samplePopups;
        this.stockTransactionApi = stockTransactionApi;
        this.cartService = cartService;
    }

    /// <summary>
    /// Returns true when a cart of the requested type is open afterwards, whether it was already
    /// open, resumed or newly created; any dismissal, refusal or failed call returns false.
    /// </summary>
    public async Task<bool> NewStockTransaction(TransactionType transactionType)
    {
        bool noCartOpen = appState.Cart.State == null;

        if (!noCartOpen)
        {
            // An open cart of the same type counts as success, so callers can call this repeatedly
            // before working with the cart.
            if (appState.Cart.State!.TransactionType == transactionType)
            {
                return true;
            }

            // A cart of a different type blocks the start; the message names the type that is
            // already open.
            await this.popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], appState.Cart.State.TransactionType),
                LanguageService.Instance["Ok"]);
            return false;
        }

        StockTransactionCart? cart = null;

        bool? shouldResume = null;
        bool? discardCart = null;

        // This call comes first because the lookup below reads appState.PausedCarts.
        await this.cartService.GetPausedCart();
        CartHeader? pausedCart = this.appState.PausedCarts.State.FirstOrDefault(x => x.TransactionType == transactionType);

        if (pausedCart is not null)
        {
            // A null answer means the prompt was dismissed without a choice, which aborts the
            // start entirely.
            shouldResume = await samplePopups.AskAboutResume(transactionType, pausedCart.ModifiedDate);

            if (shouldResume is null)
            {
                return false;
            }
        }

        // GetValueOrDefault sends both "no paused cart" (null) and "declined resume" (false) to
        // the create branch.
        if (shouldResume.GetValueOrDefault())
        {
            await this.popupService.LoadingIndicator(ResumeCart);
        }
        else
        {
            // A declined resume still leaves a paused cart of this type. It must be discarded and
            // deleted before a new cart is created; declining the discard or a failed delete
            // returns false.
            if (pausedCart != null)
            {
                await popupService.PopAllAsync(true);
                discardCart = await samplePopups.AskAboutDiscard();
                if (discardCart.GetValueOrDefault())
                {
                    if (!await popupService.LoadingIndicator(DeleteCart()))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            CreateStockTransactionRequest request = new(appState.CurrentStore.State.StoreNumber, transactionType);
            // The lambda assigns the captured cart, which stays null if HandleApiCall reports a
            // failure.
            await popupService.LoadingIndicator(async () => cart = await this.HandleApiCall(() => this.stockTransactionApi.CreateStockTransaction(request)));
        }

        // Covers both a failed resume and a failed create.
        if (cart is null)
        {
            return false;
        }

        this.appState.Cart.Set(StockTransactionCartModel.FromBackendCart(cart), null);
        return true;

        // These local functions run only on paths where pausedCart was found, which is why the
        // null-forgiving operator holds.
        async Task ResumeCart() => cart = await this.HandleApiCall(() => this.stockTransactionApi.ResumeStockTransaction(pausedCart!.Id));

        async Task<bool> DeleteCart() => await DeleteStockTransaction(pausedCart!.Id);
    }

    /// <summary>
    /// The unit of measure falls back to Piece when the item has none.
    /// </summary>
    public async Task<bool> AddItemToStockTransaction(SimpleItem item, int reasoncode, int actioncode, decimal quantity)
    {
        if (this.appState.Cart.State == null)
        {
            return false;
        }

        Guid id = this.appState.Cart.State!.Id;

        AddItemToStockTransactionRequest request = new AddItemToStockTransactionRequest(item.Id,
            new ItemQuantity() { Quantity = quantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece }, reasoncode, actioncode);

        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.AddItemToStockTransaction(id, request));

        if (cart is null)
        {
            return false;
        }

        var newModel = StockTransactionCartModel.FromBackendCart(cart);
        // Marks the line whose item matches the added item, taking the first match. First throws
        // if the returned cart has no line for that item.
        newModel.LastUpdatedLineId = cart.Lines.First(x => x.Item.Id == item.Id).Id;
        this.appState.Cart.Set(newModel, null);

        return true;
    }

    /// <summary>
    /// Like adding, but the line is addressed by cart line id, and a null unit of measure falls
    /// back to Piece.
    /// </summary>
    public async Task<bool> UpdateCartLineInStockTransaction(Guid cartLineId, int reasoncode, int actioncode, decimal quantity, UnitOfMeasure? unitOfMeasure)
    {
        if (this.appState.Cart.State == null)
        {
            return false;
        }

        UpdateStockTransactionCartLineRequest request = new(cartLineId,
            new ItemQuantity() { Quantity = quantity, UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece }, reasoncode, actioncode);

        // The cart id is read inside the lambda, so it is taken when HandleApiCall invokes the
        // request.
        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.UpdateStockTransactionCartLine(this.appState.Cart.State!.Id, request));

        if (cart is null)
        {
            return false;
        }

        var newModel = StockTransactionCartModel.FromBackendCart(cart);
        // The caller's line id is reused as the last updated line, since the update addresses that
        // line directly.
        newModel.LastUpdatedLineId = cartLineId;
        this.appState.Cart.Set(newModel, null);

        return true;
    }

    /// <summary>
    /// Removes by item id, not cart line id, and sets no last updated line on the new model.
    /// </summary>
    public async Task<bool> DeleteItemFromStockTransaction(long itemId)
    {
        if (this.appState.Cart.State == null)
        {
            return false;
        }

        RemoveItemFromStockTransactionRequest request = new(itemId);

        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.RemoveItemFromStockTransaction(this.appState.Cart.State.Id, request));

        if (cart is null)
        {
            return false;
        }

        this.appState.Cart.Set(StockTransactionCartModel.FromBackendCart(cart), null);

        return true;
    }

    public async Task<bool> CompleteStockTransaction(string? comment = null)
    {
        if (this.appState.Cart.State == null)
        {
            return false;
        }

        // The returned cart only signals success; on success the open cart is cleared rather than
        // replaced.
        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.SubmitStockTransaction(this.appState.Cart.State.Id, new SubmitStockTransactionRequest
        {
            Comment = comment
        }));

        if (cart is null)
        {
            return false;
        }

        this.appState.Cart.Reset(null);

        return true;
    }

    /// <summary>
    /// With no id, the open cart is deleted, and false is returned if none is open. An explicit id
    /// lets NewStockTransaction delete a paused cart while no cart is open.
    /// </summary>
    public async Task<bool> DeleteStockTransaction(Guid? cartId = null)
    {
        if (cartId is null)
        {
            if (this.appState.Cart.State == null)
            {
                return false;
            }
            else
            {
                cartId = this.appState.Cart.State.Id;
            }
        }

        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.DeleteStockTransaction(cartId!.Value));

        if (cart is null)
        {
            return false;
        }

        // Resets the app-state cart even when the deleted cart was a paused one given by id.
        this.appState.Cart.Reset(null);

        return true;
    }

    /// <summary>
    /// Fetches the open cart again with recalculated prices and replaces the stored model; false if
    /// no cart is open or the call fails.
    /// </summary>
    public async Task<bool> UpdateCartLinePrices()
    {
        if (this.appState.Cart.State == null)
        {
            return false;
        }

        Guid id = this.appState.Cart.State.Id;

        StockTransactionCart? cart = await this.HandleApiCall(() => this.stockTransactionApi.GetUpdatedPrices(id));

        if (cart != null)
        {
            this.appState.Cart.Set(StockTransactionCartModel.FromBackendCart(cart), null);
            return true;
        }

        return false;
    }
}
