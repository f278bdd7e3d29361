/*
 * Runs the prepare-shipment cart lifecycle: start or resume, add and remove storages, submit,
 * delete and pause. Each backend call goes through HandleApiCall, so a null result has already
 * been logged and shown, and the method just returns false. The active cart lives in
 * _appState.Cart. A successful call replaces it with a model built from the returned backend cart,
 * or resets it when the cart is submitted, deleted or paused. Add, remove, submit and pause need
 * an active cart and return false without one.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Shipment;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;
using InStoreBackend.Client.PrepareShipmentApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Shipment.PrepareShipment;
using InStoreBackend.Contracts.Shipment.PrepareShipment.Request;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Services.StorageTransaction.PrepareShipment;

public class PrepareShipmentService : InStoreApiService, IPrepareShipmentService
{
    IAppState _appState;
    IPopupService _popupService;
    ISamplePopups _samplePopups;
    IPrepareShipmentApiClient _shipmentApiClient;
    ICartService _cartService;

    public PrepareShipmentService(IAppState appState, IPopupService popupService, ISamplePopups samplePopups,
                                  IPrepareShipmentApiClient shipmentApiClient, IErrorPopupManager errorPopupManager, ICartService cartService, ILogger<PrepareShipmentService> logger)
        : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _samplePopups = samplePopups;
        _shipmentApiClient = shipmentApiClient;
        _cartService = cartService;
    }

    /// <summary>
    /// Returns true when a prepare-shipment cart is active afterwards. An active cart of this type
    /// is reused as is, while an active cart of another transaction type blocks the start with an
    /// information popup.
    /// </summary>
    public async Task<bool> CreateNewPrepareShipment()
    {
        if (_appState.Cart.State is not null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.PrepareShipment)
            {
                return true;
            }

            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], _appState.Cart.State.TransactionType), LanguageService.Instance["Ok"]);
            return false;
        }
        
        PrepareShipmentCart? cart = null;
        bool? shouldResume = null;        
        bool? shouldDiscard = null;

        // Awaited before _appState.PausedCarts is read; only the first paused prepare-shipment
        // cart found there is offered.
        await _cartService.GetPausedCart();
        var pausedCarts = _appState.PausedCarts.State.FirstOrDefault(x => x.TransactionType == TransactionType.PrepareShipment);
        if (pausedCarts is not null)
        {
            shouldResume = await _samplePopups.AskAboutResume(TransactionType.PrepareShipment, pausedCarts.ModifiedDate, true);
            // A null answer to the resume prompt ends the flow without resuming or creating
            // anything.
            if(shouldResume is null)
            {
                return false;
            }
        }
        
        // There are three paths. Resume reloads the paused cart. Declining with a paused cart
        // requires confirming a discard, then deletes that cart and creates a new one. With no
        // paused cart, a new cart is created directly.
        if (shouldResume is true)
        {            
            await _popupService.LoadingIndicator(async () =>
            {
                cart = await HandleApiCall(() => _shipmentApiClient.ResumePrepareShipmentCart(pausedCarts!.Id));
            });
        }
        else
        {
            if (pausedCarts is not null)
            {
                await _popupService.PopAllAsync();
                shouldDiscard = await _samplePopups.AskAboutDiscard();
                if (shouldDiscard is true)
                {
                    // If this delete fails the error popup is shown and no new cart is
                    // created.
                    if (!await _popupService.LoadingIndicator(DeletePrepareShipment(pausedCarts.Id)))
                    {
                        return false;
                    }
                }
                else
                {
                    // Declining the discard keeps the paused cart and starts nothing.
                    return false;
                }
            }
            await _popupService.LoadingIndicator(async () =>
            {
                // CurrentStore.State is dereferenced with !, so a store must be selected before a
                // cart is created.
                cart = await HandleApiCall(() => _shipmentApiClient.CreatePrepareShipmentCart(new CreatePrepareShipmentCart(_appState.CurrentStore.State!.StoreNumber)));
            });
            
        }
        
        // cart stays null whenever the resume or create call failed, so both paths end here with
        // false.
        if(cart is null)
        {
            return false;
        }
               
        _appState.Cart.Set(PrepareShipmentCartModel.FromBackendCart(cart));
        return true;    
    }

    public async Task<bool> AddStorageToPrepareShipment(int storageId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        // The cart id is read once, before the call, and the delegate uses that captured value.
        var id = _appState.Cart.State.Id;
        var updatedCart = await HandleApiCall(() => _shipmentApiClient.AddStorageToCart(id, new AddStorageToPrepareShipment(storageId)));
        if (updatedCart is null)
        {
            return false;
        }
        _appState.Cart.Set(PrepareShipmentCartModel.FromBackendCart(updatedCart));
        return true;
    }

    public async Task<bool> DeleteStorageFromPrepareShipment(int storageId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var updatedCart = await HandleApiCall(() => _shipmentApiClient.RemoveStorageFromCart(_appState.Cart.State.Id, new RemoveStorageFromPrepareShipment(storageId)));
        if (updatedCart is null)
        {
            return false;
        }
        
        _appState.Cart.Set(PrepareShipmentCartModel.FromBackendCart(updatedCart));
        return true;
    }

    /// <summary>
    /// On success the cart is finished, so app state is reset rather than replaced with the
    /// returned cart.
    /// </summary>
    public async Task<bool> CompletePrepareShipment(int numberOfBlueConteiners, int numberOfPallets, string? comment = null)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var completedCart = await HandleApiCall(() => _shipmentApiClient.SubmitPrepareShipmentCart(_appState.Cart.State.Id, new SubmitPrepareShipment()
        {
            NumberOfBlueContainers = numberOfBlueConteiners,
            NumberOfPallets = numberOfPallets,
            Comment = comment        
        }));
        if (completedCart is null)
        {
            return false;
        }
       
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// With no cartId the active cart is deleted. With a cartId, as when CreateNewPrepareShipment
    /// discards a paused cart, that cart is deleted and no active cart is needed. Either way, a
    /// successful delete resets _appState.Cart.
    /// </summary>
    public async Task<bool> DeletePrepareShipment(Guid? cartId = null)
    {
        if(cartId is null)
        {
            if (_appState.Cart.State is null)
            {
                return false;
            }
            cartId = _appState.Cart.State.Id;
        }

        var response = await HandleApiCall(() => _shipmentApiClient.RemovePrepareShipmentCart(cartId.Value));
        if (response is null)
        {
            return false;
        }
       
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Pausing clears only the local active cart. The cart can be offered for resume by
    /// CreateNewPrepareShipment if it later appears in PausedCarts.
    /// </summary>
    public async Task<bool> PauseCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }        

        var response = await HandleApiCall(() => _shipmentApiClient.PausePrepareShipmentCart(_appState.Cart.State.Id));
        if (response is null)
        {
            return false;
        }

        _appState.Cart.Reset();
        return true;

    }
}
