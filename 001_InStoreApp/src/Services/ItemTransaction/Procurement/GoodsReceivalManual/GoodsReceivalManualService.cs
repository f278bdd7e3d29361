/*
 * Manages a manual goods receival cart through its whole life: starting or resuming it, changing
 * its lines, refreshing prices, pausing, submitting and deleting it. Each operation calls the
 * backend through HandleApiCall and returns false when that yields null. Otherwise it copies the
 * returned backend cart into _appState.Cart as a GoodsReceivalManualCartModel, or resets the app
 * cart when the transaction ends. Every operation after creation takes the cart id from app state,
 * so CreateNewGoodsReceival (or a caller-supplied id for deletion) must come first.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;
using InStoreBackend.Client.GoodsReceivalManualApi;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Manual.Request;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;

public class GoodsReceivalManualService(IAppState appState,
    IPopupService popupService,
    ISamplePopups samplePopups,
    IGoodsReceivalManualApiClient goodsReceivalApi,
    IErrorPopupManager errorPopupManager,
    ICartService cartService,
    ILogger<GoodsReceivalManualService> logger) : InStoreApiService(errorPopupManager, logger), IGoodsReceivalManualService
{
    private readonly IAppState _appState = appState;
    private readonly IPopupService _popupService = popupService;
    private readonly ISamplePopups _samplePopups = samplePopups;
    private readonly IGoodsReceivalManualApiClient _goodsReceivalApi = goodsReceivalApi;
    private readonly ICartService _cartService = cartService;

    /// <summary>
    /// Returns true only when a manual goods receival cart is active in app state afterwards; a
    /// cart of any other transaction type blocks this with an error popup.
    /// </summary>
    public async Task<bool> CreateNewGoodsReceival()
    {
        if (_appState.Cart.State is not null)
        {
            // An already active manual receival counts as success and is left untouched.
            if (_appState.Cart.State.TransactionType == TransactionType.GoodsReceivalManual)
                return true;
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType),
                LanguageService.Instance["Ok"]);
            return false;
        }

        GoodsReceivalManualCart? cart = null;
        bool? shouldResume = null;
        bool? discardCart = null;

        // Awaited first so that _appState.PausedCarts is refreshed before it is searched; only the
        // first paused manual receival is considered.
        await _cartService.GetPausedCart();
        var pausedCarts = _appState.PausedCarts.State
            .FirstOrDefault(x => x.TransactionType == TransactionType.GoodsReceivalManual);

        if (pausedCarts is not null)
        {
            shouldResume = await _samplePopups.AskAboutResume(TransactionType.GoodsReceivalManual,
                pausedCarts.ModifiedDate);
            // A null answer means the user gave neither yes nor no, so nothing is resumed,
            // discarded or created.
            if (shouldResume is null)
                return false;
        }

        if (shouldResume is true)
        {
            // shouldResume can only be true when pausedCarts was found, which is what the
            // null-forgiving operator relies on.
            await _popupService.LoadingIndicator(async () => { cart = await HandleApiCall(() => _goodsReceivalApi.ResumeGoodsReceival(pausedCarts!.Id)); });
        }
        else
        {
            #region Check if there is an open cart already, and delete if discard

            if (pausedCarts is not null)
            {
                // Closes the open popups before showing the discard question.
                await _popupService.PopAllAsync();
                discardCart = await _samplePopups.AskAboutDiscard();
                if (discardCart is true)
                {
                    // A paused manual cart must be deleted before a new one is created; declining
                    // or a failed delete ends the flow with false.
                    if (!await _popupService.LoadingIndicator(DeleteGoodsReceival(pausedCarts.Id)))
                        return false;
                }
                else
                    return false;
            }

            #endregion

            #region Create New GoodsReceival

            // The current store and its number are dereferenced without checks, so a store must
            // already be selected.
            var request =
                new CreateGoodsReceivalManualRequest(_appState.CurrentStore.State!.StoreNumber!);
            await _popupService.LoadingIndicator(async () => 
                cart = await HandleApiCall(() => 
                    _goodsReceivalApi.CreateGoodsReceivalManual(request)));
            
            #endregion
        }

        // Null here means the resume or create call failed inside HandleApiCall.
        if (cart is null)
            return false;

        // Set the cart
        _appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(cart));

        return true;
    }

    /// <summary>
    /// When the item has no unit of measure, it is sent as Piece.
    /// </summary>
    public async Task<bool> AddItemToGoodsReceival(SimpleItem item, decimal quantity)
    {
        if(_appState.Cart.State is null)
            return false;

        var id = _appState.Cart.State.Id;
        
        var cart = await HandleApiCall(()=>
            _goodsReceivalApi.AddItemToGoodsReceivalManual(id,
                new AddItemToGoodsReceivalManualRequest(item.Id,
                    new ItemQuantity
                    {
                        Quantity = quantity,
                        UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece
                    })));
        
        if (cart is null)
            return false;

        var model = GoodsReceivalManualCartModel.FromBackendCart(cart);
        // Marks the line for this item as last updated. First throws if the returned cart has no
        // line with the item's id, and picks the earliest match if several lines share it.
        model.LastUpdatedLineId = cart.Lines.First(x => x.Item.Id == item.Id).Id;
        _appState.Cart.Set(model);
        
        return true;
    }

    public async Task<bool> UpdateCartLineInGoodsReceival(Guid cartLineId, decimal quantity,
        UnitOfMeasure? unitOfMeasure)
    {
        if (_appState.Cart.State is null)
            return false;
        
        var id = _appState.Cart.State.Id;

        var cart = await HandleApiCall(() =>
            _goodsReceivalApi.UpdateGoodsReceivalManualCartLine(id,
                new UpdateGoodsReceivalManualCartLineRequest(cartLineId,
                    new ItemQuantity
                    {
                        Quantity = quantity,
                        UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece
                    })));
        
        if (cart is null)
            return false;

        var model = GoodsReceivalManualCartModel.FromBackendCart(cart);
        // The caller's line id is reused directly because the updated line keeps its id.
        model.LastUpdatedLineId = cartLineId;
        _appState.Cart.Set(model);
        
        return true;
    }

    public async Task<bool> DeleteItemFromGoodsReceival(Guid cartLineId)
    {
        if(_appState.Cart.State is null)
            return false;
        
        // The cart id is read inside the lambda, when HandleApiCall invokes it, rather than
        // captured beforehand.
        var cart = await HandleApiCall(() => 
            _goodsReceivalApi.RemoveItemFromGoodsReceivalManual(_appState.Cart.State.Id,
                new RemoveItemFromGoodsReceivalManualRequest(cartLineId)));

        if(cart is null)
            return false;
        
        _appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(cart));
        return true;
    }

    public async Task<bool> CompleteGoodsReceival(string? comment = null)
    {
        if(_appState.Cart.State is null)
            return false;

        var cart = await HandleApiCall(() =>
            _goodsReceivalApi.SubmitGoodsReceivalManual(_appState.Cart.State.Id,
                new SubmitGoodsReceivalManualRequest
                {
                    Comment = comment
                }));
        
        if(cart is null)
            return false;
        
        // Only the success of the submit matters; the returned cart is discarded and the app cart
        // is cleared because the transaction is finished.
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// With no id, deletes the active cart; with an id, as passed for a paused cart during
    /// creation, deletes that cart instead. On success the app cart is reset in both cases.
    /// </summary>
    public async Task<bool> DeleteGoodsReceival(Guid? cartId = null)
    {
        if (cartId is null)
        {
            if (_appState.Cart.State is null)
                return false;
            cartId = _appState.Cart.State.Id;
        }

        var cart = await HandleApiCall(() =>
            _goodsReceivalApi.DeleteGoodsReceivalManual(cartId.Value));

        if(cart is null)
            return false;
        
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Asks the backend to recalculate the line prices of the active cart and replaces the local
    /// model with the result.
    /// </summary>
    public async Task<bool> UpdateCartLinePrices()
    {
        if (_appState.Cart.State is null)
            return false;

        var id = _appState.Cart.State.Id;
        var cart = await HandleApiCall(() =>
            _goodsReceivalApi.GetUpdatedPrices(id));

        if (cart is not null)
        {
            _appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(cart));
            return true;
        }

        return false;
    }
    /// <summary>
    /// Pausing keeps the cart on the backend but clears it locally; CreateNewGoodsReceival can
    /// later find it among the paused carts and offer to resume it.
    /// </summary>
    public async Task<bool> PauseCart()
    {
        if (_appState.Cart.State is null)
            return false;
        
        var cart = await HandleApiCall(() =>
            _goodsReceivalApi.PauseGoodsReceival(_appState.Cart.State.Id));

        if (cart is null)
            return false;
        
        _appState.Cart.Reset();
        return true;
    }
}
