/*
 * Runs the client side of an internal transfer cart between two stores. Each operation sends one
 * request through the internal transfer API client, wrapped in the base class's HandleApiCall.
 * When the call returns a non-null backend cart, the operation replaces the shared app-state cart
 * with a model built from it. A null result leaves that state untouched and makes the method
 * return false. CheckResume picks between resuming, starting anew or cancelling, from the active
 * cart and any paused internal transfer. Submitting or deleting a cart resets the shared cart
 * state.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using ItemQuantity = InStoreBackend.Contracts.Common.ItemQuantity;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Services.Carts;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.InternalTransfer;
using InStoreBackend.Contracts.InternalTransfer.Request;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Client.InternalTransferApi;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using Mopups.Interfaces;

namespace InStoreApp.Services.ItemTransaction.InternalTransfer;

/// <summary>
/// Reads the current cart id and store number from IAppState, and writes every backend cart it
/// receives back into IAppState.Cart.
/// </summary>
public class InternalTransferService : InStoreApiService, IInternalTransferService
{
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly ISamplePopups _samplePopups;
    private readonly IInternalTransferApiClient _internalTransferApiClient;
    private readonly ICartService _cartService;
    
    public InternalTransferService(IAppState appState,
        IPopupService popupService,
        ISamplePopups samplePopups,
        IErrorPopupManager errorPopupManager,
        IInternalTransferApiClient internalTransferApiClient,
        ICartService cartService,

        ILogger<StockTransactionService> logger) :
        base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _samplePopups = samplePopups;
        _internalTransferApiClient = internalTransferApiClient;
        _cartService = cartService;
    }

    #region Client calls

    public async Task<CartResumeStates> CheckResume()
    {
        // An active cart always decides the outcome without asking the user about paused carts. If
        // it is an internal transfer it resumes directly. If it is any other type, an error naming
        // that type is shown and the flow cancels.
        if (_appState.Cart.State != null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.InternalTransfer)
            {
                return CartResumeStates.Resume;
            }

            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType), LanguageService.Instance["Ok"], true, null);
            return CartResumeStates.Cancel;
        }

        InternalTransferCart? cart = null;
        bool? shouldResume = null;
        bool? shouldDiscard;

        // Refreshes PausedCarts in the app state, which the next line reads. Only the first paused
        // internal transfer found is offered to the user.
        await _cartService.GetPausedCart();
        var pausedCarts = _appState.PausedCarts.State.FirstOrDefault(x =>
            x.TransactionType == TransactionType.InternalTransfer);
        
        if (pausedCarts != null)
        {
            shouldResume =
                await _samplePopups.AskAboutResume(TransactionType.InternalTransfer, pausedCarts.ModifiedDate);

            // A null answer means the prompt was dismissed, so the flow cancels. False falls
            // through to the discard prompt below.
            if (shouldResume == null)
            {
                return CartResumeStates.Cancel;
            }
        }

        if (shouldResume == true)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // The resumed cart is captured through the closure. If the call fails, cart stays
                // null and the state is not set, but Resume is still returned.
                cart = await HandleApiCall(() => _internalTransferApiClient.ResumeInternalTransfer(pausedCarts!.Id));
            });

            if (cart != null)
            {
                _appState.Cart.Set(InternalTransferCartModel.FromBackendCart(cart));
            }

            return CartResumeStates.Resume;
        }

        // Here the user declined to resume. A paused internal transfer must be discarded before a
        // new one can start; declining the discard cancels.
        if (pausedCarts != null)
        {
            // Closes any open popups before the discard question is shown.
            await _popupService.PopAllAsync();
            shouldDiscard = await _samplePopups.AskAboutDiscard();
            if (shouldDiscard == true)
            {
                // Passes the paused cart's id explicitly, so the delete skips the active-cart
                // check. A failed delete cancels instead of starting a new cart.
                if (!await _popupService.LoadingIndicator(DeleteInternalTransfer(pausedCarts.Id)))
                {
                    return CartResumeStates.Cancel;
                }
            }
            else
            {
                return CartResumeStates.Cancel;
            }
        }

        // Reached when no paused internal transfer exists, or after one was discarded
        // successfully.
        return CartResumeStates.New;
    }

    public async Task<bool> NewInternalTransfer(int destinationeStoreNumber)
    {
        // The source is always the current store and the destination comes from the caller.
        var request =
            new CreateInternalTransferRequest(_appState.CurrentStore.State.StoreNumber, destinationeStoreNumber);

        var result = await HandleApiCall(() => _internalTransferApiClient.CreateInternalTransfer(request));

        if (result == null)
        {
            return false;
        }

        _appState.Cart.Set(InternalTransferCartModel.FromBackendCart(result));

        return true;
    }
    
    public async Task<bool> AddItemToInternalTransfer(SimpleItem item, int? reasonCode, decimal quantity)
    {
        if (_appState.Cart.State == null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        // A missing unit of measure on the item falls back to Piece.
        var request = new AddItemToInternalTransferRequest(item.Id, new ItemQuantity()
            { Quantity = quantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece }, reasonCode);

        var result = await HandleApiCall(() => _internalTransferApiClient.AddItemToInternalTransfer(id, request));

        if (result == null)
        {
            return false;
        }

        var newCart = InternalTransferCartModel.FromBackendCart(result);

        // Marks the line that holds the added item, found by matching the item id among the
        // returned lines. First throws if no line matches. Each line checked before the match is
        // cast to ItemCartLine.
        newCart.LastUpdatedLineId =
            result.Lines.First(x => ((ItemCartLine)x).Item.Id == item.Id).Id;

        _appState.Cart.Set(newCart);
        return true;
    }
    
    public async Task<bool> UpdateCartLineInInternalTransfer(Guid cartLineId, int? reasonCode, decimal quantity,
        UnitOfMeasure? unitOfMeasure)
    {
        if (_appState.Cart.State == null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        // As when adding an item, a null unit of measure is sent as Piece.
        var request = new UpdateInternalTransferCartLineRequest(cartLineId, new ItemQuantity()
            { Quantity = quantity, UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece }, reasonCode);

        var result =
            await HandleApiCall(() => _internalTransferApiClient.UpdateInternalTransferCartLine(id, request));

        if (result == null)
        {
            return false;
        }

        var newCart = InternalTransferCartModel.FromBackendCart(result);

        // The updated line's id is already known from the input, so no lookup in the returned
        // lines is needed.
        newCart.LastUpdatedLineId = cartLineId;

        _appState.Cart.Set(newCart);
        return true;
    }
    
    public async Task<bool> DeleteItemFromInternalTransfer(Guid cartLineId)
    {
        if (_appState.Cart.State == null)
        {
            return false;
        }

        var request = new RemoveItemFromInternalTransferRequest(cartLineId);

        // The cart id is read from the state inside the lambda, at the moment the call runs.
        var result =
            await HandleApiCall(() =>
                _internalTransferApiClient.RemoveItemFromInternalTransfer(_appState.Cart.State.Id, request));

        if (result == null)
        {
            return false;
        }

        _appState.Cart.Set(InternalTransferCartModel.FromBackendCart(result));
        return true;
    }
    
    public async Task<bool> CompleteInternalTransfer(string? comment = null)
    {
        if (_appState.Cart.State == null)
        {
            return false;
        }

        // The comment is optional and is sent as null when omitted.
        var request = new SubmitInternalTransferRequest() { Comment = comment };

        var result = await HandleApiCall(() =>
            _internalTransferApiClient.SubmitInternalTransfer(_appState.Cart.State.Id, request));

        if (result == null)
        {
            return false;
        }

        // Clears the cart after submission. Cart operations then return false until a new cart is
        // set.
        _appState.Cart.Reset();
        return true;
    }
    
    public async Task<bool> DeleteInternalTransfer(Guid? cartId = null)
    {
        // A null id means the active cart. CheckResume passes a paused cart's id instead, and that
        // path runs even when no cart is active.
        if (cartId == null)
        {
            if (_appState.Cart.State == null)
            {
                return false;
            }

            cartId = _appState.Cart.State.Id;
        }

        var response = await HandleApiCall(() => _internalTransferApiClient.DeleteInternalTransfer(cartId.Value));
        if (response == null)
        {
            return false;
        }

        // The cart state is reset even when the deleted id was a paused cart rather than the
        // active one.
        _appState.Cart.Reset();
        return true;
    }
    
    public async Task<bool> UpdateCartLinePrices()
    {
        if (_appState.Cart.State == null)
        {
            return false;
        }
        
        var id = _appState.Cart.State.Id;

        // Asks the backend for the cart with updated line prices. A failed call leaves the current
        // cart as it was and returns false.
        var cartResult = await HandleApiCall(() =>
            _internalTransferApiClient.GetUpdatedPrices(id));
        
        if (cartResult != null)
        {
            _appState.Cart.Set(InternalTransferCartModel.FromBackendCart(cartResult));
            return true;
        }

        return false;
    }
    
    #endregion
}
