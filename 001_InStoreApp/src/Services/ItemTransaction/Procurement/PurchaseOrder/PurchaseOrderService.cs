/*
 * Runs a purchase-order transaction against the backend purchase order API and mirrors its result
 * in the app's shared cart state. Each order call goes through HandleApiCall and treats a null
 * response as failure, returning false. On success it either replaces _appState.Cart with a model
 * rebuilt from the returned backend cart, or resets the cart when the order is submitted, deleted
 * or paused. Calls that act on the current order return false unless a cart is already set.
 * CheckResume decides, with user popups, whether to resume a paused order, start a new one or
 * stop; CreateNewPurchaseOrder then sets the cart for the new case.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using ItemQuantity = InStoreBackend.Contracts.Common.ItemQuantity;
using InStoreApp.Models.Procurement.PurchaseOrder;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;
using InStoreBackend.Client.PurchaseOrderApi;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.PurchaseOrder;
using InStoreBackend.Contracts.PurchaseOrder.Requests;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using Mopups.Interfaces;

namespace InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;

public class PurchaseOrderService : InStoreApiService, IPurchaseOrderService
{
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly ISamplePopups _samplePopups;
    private readonly IPurchaseOrderApiClient _purchaseOrderApi;
    private readonly ICartService _cartService;
    
    public PurchaseOrderService(
        IAppState appState,
        IPopupService popupService,
        ISamplePopups samplePopups,
        IPurchaseOrderApiClient purchaseOrderApi,
        IErrorPopupManager errorPopupManager,
        ICartService cartService,
        ILogger<PurchaseOrderService> logger)
        : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _samplePopups = samplePopups;
        _purchaseOrderApi = purchaseOrderApi;
        _cartService = cartService;
    }
    
    public async Task<List<SupplierHeader>> GetSuppliers()
    {
        // A failed call yields null here, which becomes an empty list so callers can enumerate the
        // result without a null check.
        var suppliers = await HandleApiCall(() => _purchaseOrderApi.GetSuppliers());

        return suppliers ?? [];
    }

    /// <summary>
    /// Resume means a purchase-order cart is active or was just resumed, New lets the caller create
    /// a fresh order, and Cancel means stop. An active cart of another transaction type blocks
    /// everything: the user is told which type is open and Cancel is returned.
    /// </summary>
    public async Task<CartResumeStates> CheckResume()
    {
        if (_appState.Cart.State is not null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.PurchaseOrder)
            {
                return CartResumeStates.Resume;
            }

            await _popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType), LanguageService.Instance["Ok"]);

            return CartResumeStates.Cancel;
        }
        
        PurchaseOrderCart? cart = null;
        bool? shouldResume = null;
        bool? shouldDiscard = null;

        // Awaited for its effect on _appState.PausedCarts, which is read next; only the first
        // paused purchase order found is considered.
        await _cartService.GetPausedCart();
        var pausedCarts =
            _appState.PausedCarts.State.FirstOrDefault(x => x.TransactionType == TransactionType.PurchaseOrder);

        if (pausedCarts is not null)
        {
            shouldResume = await _samplePopups.AskAboutResume(TransactionType.PurchaseOrder, pausedCarts.ModifiedDate);
            // A null answer means the prompt was dismissed without a choice, so nothing is resumed
            // or discarded.
            if (shouldResume is null)
            {
                return CartResumeStates.Cancel;
            }
        }

        if (shouldResume is true)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // pausedCarts cannot be null here, since shouldResume is only set after a paused
                // order was found.
                cart = await HandleApiCall(() => _purchaseOrderApi.ResumePurchaseOrder(pausedCarts!.Id));
            });

            // The cart state is set only when the backend returns a cart; Resume is returned
            // either way.
            if (cart is not null)
            {
                _appState.Cart.Set(PurchaseOrderCartModel.FromBackendCart(cart));
            }

            return CartResumeStates.Resume;
        }
        else if (pausedCarts is not null)
        {
            // Clears open popups before asking whether to discard the paused order.
            await _popupService.PopAllAsync();
            shouldDiscard = await _samplePopups.AskAboutDiscard();

            if (shouldDiscard is true)
            {
                // The paused id is passed explicitly because no cart is active at this point, so
                // DeletePurchaseOrder could not fall back on the current cart.
                var deleted = await _popupService.LoadingIndicator(DeletePurchaseOrder(pausedCarts.Id));

                // A failed delete keeps the paused order, so no new one starts.
                return deleted ? CartResumeStates.New : CartResumeStates.Cancel;
            }
            else
            {
                // Keeping the paused order means no new order is started.
                return CartResumeStates.Cancel;
            }
        }

        // Reached only when no paused purchase order exists.
        return CartResumeStates.New;
    }

    public async Task<bool> CreateNewPurchaseOrder(string? supplierNumber = null)
    {
        // The order is created for the current store; supplierNumber may stay null and is passed
        // through as is.
        var response = await HandleApiCall(() =>
            _purchaseOrderApi.CreatePurchaseOrder(new CreatePurchaseOrderRequest(_appState.CurrentStore.State.StoreNumber)
            {
                SupplierNumber = supplierNumber
            }));

        if (response is null)
        {
            return false;
        }

        _appState.Cart.Set(PurchaseOrderCartModel.FromBackendCart(response));
        return true;
    }
    
    public async Task<bool> AddItemToPurchaseOrder(SimpleItem item, decimal quantity)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        // The cart id is read after the null check, and the request is built for that order.
        var id = _appState.Cart.State.Id;
        var response = await HandleApiCall(() => _purchaseOrderApi.AddItemToPurchaseOrder(id,
            new AddItemToPurchaseOrderRequest(
                item.Id,
                new ItemQuantity
                {
                    Quantity = quantity,
                    UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece
                })));

        if (response is null)
        {
            return false;
        }

        var cartModel = PurchaseOrderCartModel.FromBackendCart(response);
        // Marks the first line holding the added item as last updated; First throws if the
        // returned cart has no line for that item.
        cartModel.LastUpdatedLineId = response.Lines.First(x => x.Item.Id == item.Id).Id;

        _appState.Cart.Set(cartModel);
        return true;
    }

    public async Task<bool> UpdateCartLineInPurchaseOrder(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;
        var response = await HandleApiCall(() => _purchaseOrderApi.UpdatePurchaseOrderCartLine(id,
            new UpdatePurchaseOrderCartLineRequest(cartLineId, new ItemQuantity
            {
                Quantity = quantity,
                UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece
            })));

        if (response is null)
        {
            return false;
        }

        var cartModel = PurchaseOrderCartModel.FromBackendCart(response);
        // The caller's line id is reused as is, since an update keeps the same line.
        cartModel.LastUpdatedLineId = cartLineId;
        _appState.Cart.Set(cartModel);
        return true;
    }

    public async Task<bool> DeleteItemFromPurchaseOrder(Guid cartLineId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }
        
        // Unlike the add and update calls, the id is read from the cart state inside the lambda
        // rather than copied to a local first.
        var response = await HandleApiCall(() => _purchaseOrderApi.RemoveItemFromPurchaseOrder(_appState.Cart.State.Id,
            new RemoveItemFromPurchaseOrderRequest(cartLineId)));
        
        if (response is null)
        {
            return false;
        }
        
        _appState.Cart.Set(PurchaseOrderCartModel.FromBackendCart(response));
        return true;
    }

    public async Task<bool> CompletePurchaseOrder(string? comment = null)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var response = await HandleApiCall(() => _purchaseOrderApi.SubmitPurchaseOrder(_appState.Cart.State.Id,
            new SubmitPurchaseOrderRequest
            {
                Comment = comment
            }));

        if (response is null)
        {
            return false;
        }
        
        // A submitted order leaves no active cart, so the local state is cleared.
        _appState.Cart.Reset();
        return true;
    }

    public async Task<bool> DeletePurchaseOrder(Guid? cartId = null)
    {
        // Without an explicit id the current cart is deleted; with neither, nothing is sent and
        // false is returned.
        cartId ??= _appState.Cart.State?.Id;
        
        if (cartId is null)
        {
            return false;
        }

        var response = await HandleApiCall(() => _purchaseOrderApi.DeletePurchaseOrder(cartId.Value));
        
        if (response is null)
        {
            return false;
        }

        // The cart is reset even when a paused order was deleted by id, which is harmless there
        // because no cart was active.
        _appState.Cart.Reset();
        return true;
    }

    public async Task<bool> UpdateCartLinePrices()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }
        var id = _appState.Cart.State.Id;
        // Asks the backend for the order with refreshed prices and replaces the whole cart model
        // with the answer.
        var response = await HandleApiCall(() => _purchaseOrderApi.GetUpdatedPrices(id));

        if (response is not null)
        {
            _appState.Cart.Set(PurchaseOrderCartModel.FromBackendCart(response));
            return true;
        }

        return false;
    }

    public async Task<bool> PauseCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }
        
        var response = await HandleApiCall(() => _purchaseOrderApi.PausePurchaseOrder(_appState.Cart.State.Id));
        
        if (response is null)
        {
            return false;
        }

        // After the backend pauses the order, the local cart is reset, so no transaction stays
        // active in the app.
        _appState.Cart.Reset();
        return true;
    }
}
