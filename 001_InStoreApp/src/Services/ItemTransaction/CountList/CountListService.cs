/*
 * Manages the lifecycle of a stock count list cart: starting or resuming one, adding, updating and
 * removing lines, reading per-shelf quantities, refreshing prices, pausing, submitting and
 * deleting. Each operation calls the count list backend client through HandleApiCall from the base
 * class and treats a null result as failure, returning false or an empty list. On success it
 * replaces or clears the single cart held in the shared app state. Most operations read the active
 * cart's id from that state, so a cart must first be set by NewCountList; otherwise they return
 * false at once. Popups collect the user's choices about a previously paused cart.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;
using InStoreBackend.Client.CountListApi;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList.Requests;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ShelfLocations;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using Mopups.Interfaces;

namespace InStoreApp.Services.ItemTransaction.CountList;

/// <summary>
/// Keeps no cart data of its own; the active cart lives only in the injected app state, so screens
/// reading that state see each change made here.
/// </summary>
public class CountListService(
    IAppState appState,
    IPopupService popupService,
    ISamplePopups samplePopups,
    ICountListApiClient countListApi,
    IErrorPopupManager errorPopupManager,
    ICartService cartService,
    ILogger<CountListService> logger)
    : InStoreApiService(errorPopupManager, logger), ICountListService
{
    private readonly IAppState _appState = appState;
    private readonly IPopupService _popupService = popupService;
    private readonly ISamplePopups _samplePopups = samplePopups;
    private readonly ICountListApiClient _countListApi = countListApi;
    private readonly ICartService _cartService = cartService;

    /// <summary>
    /// Returns true if a count list is already active, and false with an error popup if another
    /// transaction type is in progress. Otherwise it offers to resume a paused count list, or else
    /// requires the paused one to be discarded before creating a new one.
    /// </summary>
    public async Task<bool> NewCountList()
    {
        if (_appState.Cart.State is not null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.CountList)
            {
                return true;
            }
            await _popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType),
                LanguageService.Instance["Ok"]);
            return false;
        }

        InStoreBackend.Contracts.CountList.CountListCart? cart = null;

        bool? shouldResume = null;
        bool? shouldDiscard = null;
        // Refreshes the paused carts in app state, which the next line reads, so this call must
        // come first.
        await _cartService.GetPausedCart();
        var pausedCarts =  _appState.PausedCarts.State.FirstOrDefault(x => x.TransactionType == TransactionType.CountList);
        if (pausedCarts is not null)
        {
            shouldResume = await _samplePopups.AskAboutResume(TransactionType.CountList, pausedCarts.ModifiedDate);
            // A null answer means the prompt was dismissed without a choice, which cancels the
            // whole start.
            if (shouldResume is null)
            {
                return false;
            }
        }

        if (shouldResume == true)
        {
            // pausedCarts is non-null here because shouldResume can only be true after a paused
            // cart was found.
            await _popupService.LoadingIndicator(async () =>
            {
                cart = (await HandleApiCall(() =>
                    _countListApi.ResumeCountList(pausedCarts!.Id)))!;
            });
        }
        else
        {
            if (pausedCarts is not null)
            {
                // Closes the resume prompt before asking about discarding.
                await _popupService.PopAllAsync();
                shouldDiscard = await _samplePopups.AskAboutDiscard();
                if (shouldDiscard is true)
                {
                    // Deleting by explicit id removes the paused cart even though no cart is
                    // active; a failed delete aborts without creating a new list.
                    if (!await _popupService.LoadingIndicator(DeleteCountList(pausedCarts.Id)))
                    {
                        return false;
                    }
                }
                else
                {
                    // Declining the discard keeps the paused cart and starts nothing, so only one
                    // paused count list can coexist with a new one: none.
                    return false;
                }
            }
            var request = new CreateCountListRequest
            {
                StoreNumber = _appState.CurrentStore.State.StoreNumber,
            };
            await _popupService.LoadingIndicator(async () =>
            {
                cart = (await HandleApiCall(() =>
                    _countListApi.CreateCountList(request)))!;
            });
        }

        // Stays null when the resume or create call returned nothing, so app state is left
        // untouched.
        if (cart is null)
            return false;

        _appState.Cart.Set(CountListCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Adds an item line. The unit falls back to Piece when the item has none, and a missing shelf
    /// breakdown is sent as an empty list.
    /// </summary>
    public async Task<bool> AddItemToCountList(
        SimpleItem item,
        decimal quantity,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null,
        decimal? availableStock = null)
    {
        if (_appState.Cart.State is null)
            return false;

        var id = _appState.Cart.State.Id;
        var request = new AddItemToCountListRequest(item.Id,
            new ItemQuantity { Quantity = quantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece })
        {
            // Copies each shelf location field by field into the backend contract type, carrying
            // the main-shelf flag and the quantity for that shelf.
            QuantityPerShelves = quantityPerShelfLocation?.Select(x => new QuantityPerShelf
            {
                Shelf = new InStoreBackend.Contracts.ShelfLocations.ShelfLocation
                {
                    ShelfId = x.ShelfLocation.ShelfId,
                    ShelfType = x.ShelfLocation.ShelfType,
                    ShelfNumber = x.ShelfLocation.ShelfNumber,
                    ShelfArea = x.ShelfLocation.ShelfArea,
                    IsMain = x.IsMain
                },
                Quantity = x.ItemQuantity.Value
            }).ToList() ?? []
        };

        // Available stock is sent only when the caller supplies it, leaving the request default
        // otherwise.
        if (availableStock.HasValue)
            request.AvailableStock = availableStock.Value;

        var cart = await HandleApiCall(() => _countListApi.AddItemToCountList(id, request));

        if (cart is null)
            return false;

        var cartModel = CountListCartModel.FromBackendCart(cart);
        // The returned cart is searched by item id. LastUpdatedLineId is set only when that line
        // has no per-shelf quantities.
        var newLine = cart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);
        if (!newLine!.QuantityPerShelves.Any())
        {
            cartModel.LastUpdatedLineId = newLine.Id;
        }

        _appState.Cart.Set(cartModel);
        return true;
    }

    /// <summary>
    /// Works like AddItemToCountList but targets an existing line by its id, and takes the unit
    /// explicitly, defaulting to Piece.
    /// </summary>
    public async Task<bool> UpdateCartLineInCountList(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null)
    {
        if (_appState.Cart.State is null)
            return false;

        var id = _appState.Cart.State.Id;
        var request = new UpdateCountListCartLineRequest(cartLineId,
            new ItemQuantity { Quantity = quantity, UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece })
        {
            QuantityPerShelves = quantityPerShelfLocation?.Select(x => new QuantityPerShelf
            {
                Shelf = new InStoreBackend.Contracts.ShelfLocations.ShelfLocation
                {
                    ShelfId = x.ShelfLocation.ShelfId,
                    ShelfType = x.ShelfLocation.ShelfType,
                    ShelfNumber = x.ShelfLocation.ShelfNumber,
                    ShelfArea = x.ShelfLocation.ShelfArea,
                    IsMain = x.IsMain
                },
                Quantity = x.ItemQuantity.Value
            }).ToList() ?? []
        };

        var cart = await HandleApiCall(() => _countListApi.UpdateCountListCartLine(id, request));

        if (cart is null)
            return false;

        var cartModel = CountListCartModel.FromBackendCart(cart);
        // The line is found by cartLineId rather than item id, and is marked as last updated under
        // the same no-shelves rule.
        var updatedLine = cart.Lines.FirstOrDefault(x => x.Id == cartLineId);
        if (!updatedLine!.QuantityPerShelves.Any())
        {
            cartModel.LastUpdatedLineId = updatedLine.Id;
        }

        _appState.Cart.Set(cartModel);
        return true;
    }

    /// <summary>
    /// Removes a line and replaces the cart with the backend's updated copy.
    /// </summary>
    public async Task<bool> DeleteItemFromCountList(Guid cartLineId)
    {
        if (_appState.Cart.State is null)
            return false;

        var request = new RemoveItemFromCountListRequest(cartLineId);

        var cart = await HandleApiCall(() =>
            _countListApi.RemoveItemFromCountList(_appState.Cart.State.Id, request));
        if (cart is null)
            return false;

        _appState.Cart.Set(CountListCartModel.FromBackendCart(cart));

        return true;
    }

    /// <summary>
    /// Returns an empty list both when no cart is active and when the API call yields nothing, so
    /// callers cannot tell these cases apart.
    /// </summary>
    public async Task<List<QuantityPerShelf>> GetQuantityPerShelf(long itemId)
    {
        if (_appState.Cart.State is null)
            return [];

        var id = _appState.Cart.State.Id;
        var quantityPerShelf = await HandleApiCall(() => _countListApi.GetQuantityPerShelf(id, itemId));
        
        return quantityPerShelf?.ToList() ?? [];
    }

    /// <summary>
    /// Submits the active cart with an optional comment. The returned cart is used only as a
    /// success check before the local cart is cleared.
    /// </summary>
    public async Task<bool> CompleteCountList(string? comment = null)
    {
        if (_appState.Cart.State is null)
            return false;

        var request = new SubmitCountListRequest
        {
            Comment = comment
        };

        var cart = await HandleApiCall(() => _countListApi.SubmitCountList(_appState.Cart.State.Id, request));
        if (cart is null)
            return false;

        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// With no id, this deletes the active cart. NewCountList passes a paused cart's id instead.
    /// Either way, success resets the active cart in app state.
    /// </summary>
    public async Task<bool> DeleteCountList(Guid? cartId = null)
    {
        if (cartId == null)
        {
            if (_appState.Cart.State is null)
                return false;

            cartId = _appState.Cart.State.Id;
        }

        var cart = await HandleApiCall(() => _countListApi.DeleteCountList(cartId.Value));

        if (cart is null)
            return false;

        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Replaces the active cart with the backend's copy carrying refreshed line prices. The cart is
    /// left unchanged on failure.
    /// </summary>
    public async Task<bool> UpdateCartLinePrices()
    {
        if (_appState.Cart.State is null)
            return false;

        var id = _appState.Cart.State.Id;

        var cart = await HandleApiCall(() => _countListApi.GetUpdatedPrices(id));
        if (cart is not null)
        {
            _appState.Cart.Set(CountListCartModel.FromBackendCart(cart));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pauses the active cart on the backend and clears it locally. NewCountList later finds it
    /// among the paused carts and offers to resume it.
    /// </summary>
    public async Task<bool> PauseCart()
    {
        var cart = _appState.Cart.State;
        if (cart is null)
            return false;

        var pausedCart = await HandleApiCall(() => _countListApi.PauseCountList(cart.Id));
        if (pausedCart is null)
            return false;

        _appState.Cart.Reset();
        return true;
    }
}
