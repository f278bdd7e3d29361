using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Stocktaking;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Client.CountGroupApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountGroup.Requests;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ShelfLocations;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemTransaction.CountGroup;

/// <summary>
/// Service class for managing CountGroup operations.
/// Handles the business logic for starting, pausing, and resuming inventory counting transactions,
/// including interaction with the backend API and application state management.
/// </summary>
/// <remarks>
/// This service coordinates between the CountGroupPage View and the backend API and manages the selected CountGroup and its lifecycle.
/// </remarks>
public class CountGroupService : InStoreApiService, ICountGroupService
{
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly ICountGroupApiClient _countGroupApi;

    public CountGroupService(IAppState appState, IPopupService popupService, ICountGroupApiClient countGroupApi,
        IErrorPopupManager errorPopupManager, ILogger<CountGroupService> logger) : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _countGroupApi = countGroupApi;
    }

    /// <summary>
    /// Retreives the list of CountGroupes from the backend.
    /// </summary>
    /// <returns>List of CountGroupest</returns>
    public async Task<IEnumerable<CountGroupHeader>> GetCountGroups()
    {
        // The list is limited to the store held in app state at call time.
        var store = _appState.CurrentStore.State.StoreNumber;
        var countGroupHeaders = await HandleApiCall(() => _countGroupApi.GetCountGroups(store));
        // A failed call comes back as an empty list, so the page shows no count groups instead of
        // an error.
        return countGroupHeaders ?? Array.Empty<CountGroupHeader>();
    }

    /// <summary>
    /// Starts or continues a CountGroup based on the selected CountGroup.
    /// </summary>
    /// <returns>[true|false] if the start/continue was successful.</returns>
    public async Task<bool> StartCounting(CountGroupHeader countGroupHeader)
    {
        // Only one cart can be in app state at a time. An existing count group cart is reused as
        // is, whichever count group header was selected, so tapping a second count group does not
        // switch carts.
        if (_appState.Cart.State is not null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.CountGroup)
            {
                return true;
            }

            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType),
                LanguageService.Instance["Ok"], true, null, true);
            return false;
        }

        // New creates a cart, InProgress only reopens it for its own picker, and Paused resumes it
        // and may take it over. Any other status throws instead of returning false.
        var countGroupCart = countGroupHeader.Status switch
        {
            CountGroupStatus.New => await CreateCountGroupCart(countGroupHeader),
            CountGroupStatus.InProgress => await CheckOwnerAndReturnCart(countGroupHeader),
            CountGroupStatus.Paused => await ResumeCountGroupCart(countGroupHeader),
            _ => throw new InvalidOperationException("Unsupported value"),
        };

        // Each branch yields null when the API call fails or the user declines, and then app state
        // is left untouched.
        if (countGroupCart is null)
        {
            return false;
        }

        _appState.Cart.Set(CountGroupCartModel.FromBackendCart(countGroupCart));
        return true;
    }

    /// <summary>
    /// Pause the current CountGroup cart.
    /// </summary>
    /// <returns><c>true</c> if the cart was paused successfully, <c>false</c> otherwise.</returns>
    public async Task<bool> PauseCountCroupCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var guid = _appState.Cart.State.Id;
        // The result of the pause call is not checked. The local cart is cleared and true is
        // returned even if the backend call failed.
        await HandleApiCall(() => _countGroupApi.UpdateCountGroupCart(guid, new UpdateCountGroupRequest(true)));

        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Cancels the current CountGroup cart.
    /// </summary>
    /// <returns><c>true</c> if the cart was cancelled successfully, <c>false</c> otherwise.</returns>
    public async Task<bool> CancelCountGroupCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var guid = _appState.Cart.State.Id;
        var cart = await HandleApiCall(() => _countGroupApi.CancelCounting(guid));

        // Unlike pause, cancel keeps the cart in app state when the backend returns nothing, so
        // the user can retry.
        if (cart is null)
        {
            return false;
        }

        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Confirms the current count group cart and clears it from the application state. Call this only after
    /// the user has confirmed via a decision popup — the comment is sent to the backend in the same request.
    /// </summary>
    /// <param name="comment">Optional comment entered by the user on the confirmation popup.</param>
    /// <returns><c>true</c> if the submit and reset both completed.</returns>
    public async Task<bool> ConfirmCountGroupCart(string? comment = null)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var guid = _appState.Cart.State.Id;
        var cart = await HandleApiCall(() => _countGroupApi.SubmitCountGroup(guid, new SubmitCountGroupRequest
        {
            Comment = comment
        }));

        // The cart is only cleared once the backend has accepted the submission, so a failed
        // submit can be repeated with the same cart id.
        if (cart is null)
        {
            return false;
        }

        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Adds a new item to the CountGroup cart.
    /// </summary>
    /// <param name="item">Item to add.</param>
    /// <param name="quantity">Item quantity.</param>
    /// <param name="quantityPerShelfLocation">Quantities per shelf location.</param>
    /// <param name="counted">Is Counted.</param>
    /// <param name="availableStock">Available stock at creation time.</param>
    /// <returns>[true|false] if the add was successful.</returns>
    public async Task<bool> AddItemToCountGroupCart(SimpleItem item, decimal quantity, List<QuantityPerShelfLocation>? quantityPerShelfLocation = default, bool counted = false, decimal? availableStock = default)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;
        var itemId = item.Id;

        // The UI shelf model is mapped to the backend contract field by field. A null list is sent
        // as an empty list, never as null. x.ItemQuantity.Value throws if any entry has no
        // quantity.
        var quantityPerShelfLocationList = quantityPerShelfLocation?.Select(x => new QuantityPerShelf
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
        }).ToList() ?? [];

        var cart = await HandleApiCall(() => _countGroupApi.AddItemToCountGroup(
            cartId: id,
            item: new AddItemToCountGroupRequest(
                itemId: itemId,
                quantity: new()
                {
                    Quantity = quantity,
                    UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece
                },
                counted: counted)
            {
                QuantityPerShelves = quantityPerShelfLocationList,
                AvailableStock = availableStock
            }));

        if (cart is null)
        {
            return false;
        }

        var countGroupCartModel = CountGroupCartModel.FromBackendCart(cart);
        var cartLine = cart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);

        // Only lines without per-shelf quantities become the last-updated line; a line counted per
        // shelf leaves LastUpdatedLineId as FromBackendCart set it. The lookup matches on item id,
        // so if the backend returns no line for the item, cartLine is null and this dereference
        // throws.
        if (!cartLine.QuantityPerShelves.Any())
        {
            countGroupCartModel.LastUpdatedLineId = cartLine.Id;
        }

        _appState.Cart.Set(countGroupCartModel);
        return true;
    }

    /// <summary>
    /// Updates an existing CountGroup cart line.
    /// </summary>
    /// <param name="cartLineId">The id of the cart line to update.</param>
    /// <param name="quantity">The new quantity.</param>
    /// <param name="unitOfMeasure">The unit of measure of the quantity.</param>
    /// <param name="quantityPerShelfLocation">The corresponding shelf location.</param>
    /// <param name="counted">Whether or not the item has been counted.</param>
    /// <returns>Whether or not the update was successful.</returns>
    public async Task<bool> UpdateCartLineInCountGroupCart(Guid cartLineId, decimal quantity, UnitOfMeasure?
        unitOfMeasure, List<QuantityPerShelfLocation>? quantityPerShelfLocation = default, bool counted = false )
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        var quantityPerShelfLocationList = quantityPerShelfLocation?.Select(x => new QuantityPerShelf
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
        }).ToList() ?? [];

        var cart = await HandleApiCall(() => _countGroupApi.UpdateCountGroupLine(id,
            item: new UpdateCountGroupLineRequest(cartLineId, new ItemQuantity
            {
                Quantity = quantity,
                UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece
            }, counted)
            {
                QuantityPerShelves = quantityPerShelfLocationList
            }));

        if (cart is null)
        {
            return false;
        }

        var countGroupCartModel = CountGroupCartModel.FromBackendCart(cart);
        var cartLine = cart.Lines.FirstOrDefault(x => x.Id == cartLineId);

        // Same rule as in AddItemToCountGroupCart, but the line is found by the line id sent in
        // the request rather than by item id.
        if (!cartLine.QuantityPerShelves.Any())
        {
           countGroupCartModel.LastUpdatedLineId= cartLine.Id;
        }

        _appState.Cart.Set(countGroupCartModel);
        return true;
    }

    /// <summary>
    /// Removes an item from the cart based on the provided cart line ID.
    /// </summary>
    /// <returns>Boolean indicating success of the operation.</returns>
    public async Task<bool> RemoveItemFromCountGroupCart(Guid cartLineId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        var cart = await HandleApiCall(() => _countGroupApi.RemoveItemFromCountGroup(id,
            request: new RemoveItemFromCountGroupRequest(cartLineId)));

        if (cart is null)
        {
            return false;
        }

        // The cart is replaced with the backend's copy after every change, so local state always
        // mirrors the server's line set and ids.
        _appState.Cart.Set(CountGroupCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Retrieves the quantity per shelf for a specific item in the count group cart.
    /// </summary>
    /// <param name="itemId">The item ID.</param>
    public async Task<List<QuantityPerShelf>> GetQuantityPerShelf(long itemId)
    {
        if (_appState.Cart.State is null)
        {
            return [];
        }

        var id = _appState.Cart.State.Id;

        var shelfLocations = await HandleApiCall(() => _countGroupApi.GetQuantityPerShelf(id, itemId));

        // A failed call gives an empty list, so callers cannot tell "no shelves" from "request
        // failed".
        return shelfLocations is null ? [] : shelfLocations.ToList();
    }

    /// <summary>
    /// Resets the count group by invoking the API endpoint.
    /// </summary>
    /// <returns>True if the count group is reset successfully, otherwise false.</returns>
    public async Task<bool> ResetCountGroup()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        var cart = await HandleApiCall(() => _countGroupApi.ResetCount(id));

        if (cart is null)
        {
            return false;
        }

        // Reset and zeroing both return the full cart, which replaces app state just as an item
        // edit does.
        _appState.Cart.Set(CountGroupCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Sets the remaining quantities to zero for the current count group cart.
    /// </summary>
    /// <returns>True if the quantities are set to zero successfully, otherwise false.</returns>
    public async Task<bool> SetRemainingToZero()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var id = _appState.Cart.State.Id;

        var cart = await HandleApiCall(() => _countGroupApi.SetRemainingToZero(id));

        if (cart is null)
        {
            return false;
        }

        _appState.Cart.Set(CountGroupCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Create a new Count group cart for the current Count group and current store.
    /// </summary>
    /// <returns>The created Count group cart.</returns>
    private async Task<CountGroupCart> CreateCountGroupCart(CountGroupHeader countGroupHeader)
    {
        var store = _appState.CurrentStore.State.StoreNumber;

        CountGroupCart? countGroupCart = null;
        // HandleApiCall runs inside the loading indicator, and the result is captured through the
        // closure because the indicator does not return it.
        await _popupService.LoadingIndicator(async () => countGroupCart = await HandleApiCall(()
            => _countGroupApi.StartCounting(store, countGroupHeader.Id)));

        // The null-forgiving operator does not stop null here. A failed call still returns null,
        // and StartCounting treats that as failure.
        return countGroupCart!;
    }

    /// <summary>
    /// Updates a pending count group cart to resume it.
    /// </summary>
    /// <returns>The updated cart.</returns>
    private async Task<CountGroupCart?> ResumeCountGroupCart(CountGroupHeader countGroupHeader)
    {
        // Pending and InProgress headers are expected to carry a cart id; a missing one throws
        // rather than returning false.
        var guid = countGroupHeader.CartId ?? throw new Exception("CartId is null");

        // A pending cart counted by another user can be taken over after confirmation. A null user
        // name never matches a non-null picker, so the prompt is shown.
        if (!string.Equals(countGroupHeader.Picker, _appState.User.State?.UserName, StringComparison.OrdinalIgnoreCase))
        {
            var decision = await _popupService.DisplayDecisionPopup(
                LanguageService.Instance["CountGroup_TakeOver_Title"],
                string.Format(LanguageService.Instance["CountGroup_TakeOver_Message"], countGroupHeader.Picker),
                LanguageService.Instance["CountGroup_TakeOver_Button"], LanguageService.Instance["Cancel"]);
            // The decision is nullable; a dismissed popup counts as a refusal, the same as Cancel.
            if (decision != true)
            {
                return null;
            }
        }

        CountGroupCart? countGroupCart = null;
        // UpdateCountGroupRequest(false) resumes the cart, and PauseCountCroupCart sends true to
        // pause it.
        await _popupService.LoadingIndicator(async () => countGroupCart = await HandleApiCall(()
            => _countGroupApi.UpdateCountGroupCart(guid, new UpdateCountGroupRequest(false))));

        return countGroupCart!;
    }

    /// <summary>
    /// Checks if the given username matches the user of the count group cart.
    /// </summary>
    /// <param name="countGroupHeader">The count group header.</param>
    private async Task<CountGroupCart?> CheckOwnerAndReturnCart(CountGroupHeader countGroupHeader)
    {
        // This owner check is case-sensitive, while ResumeCountGroupCart compares names ignoring
        // case. A picker stored as "ABC" for user "abc" is refused here but can still resume a
        // pending cart without a take-over prompt.
        if (string.Equals(_appState.User.State?.UserName, countGroupHeader.Picker, StringComparison.Ordinal))
        {
            return await GetCountGroup(countGroupHeader);
        }

        await _popupService.DisplayInformationPopup(
            LanguageService.Instance["Transaction_CountGroup_InProgress_Title"],
            string.Format(LanguageService.Instance["Transaction_InProgress_Message"], countGroupHeader.Picker),
            LanguageService.Instance["Ok"], true, null, true);

        return null;
    }

    /// <summary>
    /// Retreives the count group cart of the selected count group from the backend.
    /// </summary>
    /// <returns>The internal count group cart.</returns>
    private async Task<CountGroupCart> GetCountGroup(CountGroupHeader countGroupHeader)
    {
        // An InProgress header without a cart id throws here, before any backend call is made.
        var guid = countGroupHeader.CartId ?? throw new Exception("CartId is null");

        CountGroupCart? countGroupCart = null;
        await _popupService.LoadingIndicator(async () => countGroupCart = await HandleApiCall(()
            => _countGroupApi.GetCountGroup(guid)));

        return countGroupCart!;
    }
}
