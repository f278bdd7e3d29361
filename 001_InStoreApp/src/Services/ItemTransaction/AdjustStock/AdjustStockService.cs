/*
 * Runs the client side of a stock adjustment transaction. Each public method checks the shared
 * cart in app state, calls the stock adjustment backend through HandleApiCall inherited from
 * InStoreApiService, and treats a null result as failure. On success it either replaces
 * _appState.Cart with a model built by StockAdjustmentCartModel.FromBackendCart, or resets the
 * cart when the adjustment is submitted or deleted. NewStockAdjustment has to run first, because
 * the other methods return false while no cart is set.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Services.Carts;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Client.StockAdjustmentApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.StockAdjustment;
using InStoreBackend.Contracts.StockAdjustment.Requests;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.Stores;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using Mopups.Interfaces;

namespace InStoreApp.Services.ItemTransaction.AdjustStock;

public class AdjustStockService : InStoreApiService, IAdjustStockService
{
    /// <summary>
    /// Shared app state holding the active cart, the paused cart headers and the current store;
    /// every method reads and writes the cart through it.
    /// </summary>
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly ISamplePopups _samplePopups;
    private readonly IStockAdjustmentApiClient _stockAdjustmentApiClient;
    private readonly ICartService _cartService;

    public AdjustStockService(
        IAppState appState,
        IPopupService popupService,
        ISamplePopups samplePopups,
        IErrorPopupManager errorPopupManager,
        IStockAdjustmentApiClient stockAdjustmentApiClient,
        ICartService cartService,
        ILogger<StockTransactionService> logger
    )
        : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _samplePopups = samplePopups;
        _stockAdjustmentApiClient = stockAdjustmentApiClient;
        _cartService = cartService;
    }

    /// <summary>
    /// Returns true when a stock adjustment cart is ready in _appState.Cart, whether already
    /// active, resumed or newly created. Returns false when another transaction is active, the user
    /// cancels a prompt, or an API call yields null.
    /// </summary>
    public async Task<bool> NewStockAdjustment()
    {
        // An existing cart of the same type is reused as it is; a cart of any other type blocks
        // the start and shows an error popup naming that type.
        if (_appState.Cart.State != null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.StockAdjustment)
                return true;
            await _popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                string.Format(
                    LanguageService.Instance["AnotherTransactionAlreadyStarted"],
                    _appState.Cart.State.TransactionType
                ),
                LanguageService.Instance["Ok"],
                true
            );
            return false;
        }

        StockAdjustmentCart? cart = null;
        bool? shouldResume = null;
        bool? shouldDiscard = null;
        // Refreshes _appState.PausedCarts so the lookup below sees current data; only the first
        // paused stock adjustment found is considered.
        await _cartService.GetPausedCart();
        CartHeader? pausedCarts = _appState.PausedCarts.State.FirstOrDefault(x =>
            x.TransactionType == TransactionType.StockAdjustment
        );
        if (pausedCarts != null)
        {
            shouldResume = await _samplePopups.AskAboutResume(
                TransactionType.StockAdjustment,
                pausedCarts.ModifiedDate
            );
            // A null answer means the resume prompt was dismissed, which aborts without touching
            // anything; false falls through to the discard path.
            if (shouldResume == null)
                return false;
        }

        // shouldResume stays null when no paused cart exists, so that case takes the else branch
        // and creates a new cart without any prompt.
        if (shouldResume == true)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                cart = await HandleApiCall(() => _stockAdjustmentApiClient.ResumeStockAdjustment(pausedCarts.Id));
            });
        }
        else
        {
            if (pausedCarts != null)
            {
                // When a paused adjustment exists and was not resumed, the user must agree to
                // discard it before a new one is created; declining keeps the paused cart and
                // returns false.
                await _popupService.PopAllAsync();
                shouldDiscard = await _samplePopups.AskAboutDiscard();
                if (shouldDiscard == true)
                {
                    // The paused cart's id is passed explicitly because _appState.Cart is null
                    // here; the Reset inside DeleteStockAdjustment is followed by the Set further
                    // down on success.
                    if (!await _popupService.LoadingIndicator(DeleteStockAdjustment(pausedCarts.Id)))
                        return false;
                }
                else
                {
                    return false;
                }
            }

            // The new adjustment is created for the store currently selected in app state.
            var request = new CreateStockAdjustmentRequest(_appState.CurrentStore.State.StoreNumber);
            await _popupService.LoadingIndicator(async () =>
                cart = await HandleApiCall(() => _stockAdjustmentApiClient.CreateStockAdjustment(request))
            );
        }

        // cart is still null when the resume or create call returned null, so nothing is stored.
        if (cart == null)
            return false;

        _appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Sends the item, its new quantity and a reason code to the active cart, with the unit of
    /// measure defaulting to Piece when the item has none. On success it stores the returned cart
    /// and records the line holding this item in LastUpdatedLineId.
    /// </summary>
    public async Task<bool> AddItemToStockAdjustment(
        SimpleItem item,
        int reasonCodeId,
        decimal newQuantity
    )
    {
        if (_appState.Cart.State == null)
            return false;
        Guid id = _appState.Cart.State.Id;

        AddItemToStockAdjustmentRequest request = new(
            item.Id,
            new ItemQuantity { Quantity = newQuantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece },
            reasonCodeId
        );

        StockAdjustmentCart? cart = await HandleApiCall(() =>
            _stockAdjustmentApiClient.AddItemToStockAdjustment(id, request)
        );
        if (cart == null)
            return false;
        var adjustStockCart = StockAdjustmentCartModel.FromBackendCart(cart);
        // First throws if the returned cart has no line for item.Id; when several lines share the
        // item, the first one is taken.
        var firstCartLine = cart.Lines.First(x => x.Item.Id == item.Id);
        adjustStockCart.LastUpdatedLineId = firstCartLine.Id;
        _appState.Cart.Set(adjustStockCart);
        return true;
    }

    /// <summary>
    /// Changes an existing line addressed by its id, with a missing unit of measure defaulting to
    /// Piece. The given cartLineId becomes LastUpdatedLineId without being looked up in the
    /// returned cart.
    /// </summary>
    public async Task<bool> UpdateCartLineInStockAdjustment(
        Guid cartLineId,
        int reasonCodeId,
        decimal newQuantity,
        UnitOfMeasure? unitOfMeasure
    )
    {
        if (_appState.Cart.State == null)
            return false;
        Guid id = _appState.Cart.State.Id;

        UpdateStockAdjustmentCartLineRequest request = new(
            cartLineId,
            new ItemQuantity { Quantity = newQuantity, UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece },
            reasonCodeId
        );

        StockAdjustmentCart? cart = await HandleApiCall(() =>
            _stockAdjustmentApiClient.UpdateStockAdjustmentCartLine(id, request)
        );
        if (cart == null)
            return false;
        var adjustStockCart = StockAdjustmentCartModel.FromBackendCart(cart);
        adjustStockCart.LastUpdatedLineId = cartLineId;
        _appState.Cart.Set(adjustStockCart);
        return true;
    }

    /// <summary>
    /// Removes a line from the active cart; the refreshed model gets no LastUpdatedLineId.
    /// </summary>
    public async Task<bool> DeleteItemFromStockAdjustment(Guid cartLineId)
    {
        if (_appState.Cart.State == null)
            return false;
        RemoveItemFromStockAdjustmentRequest request = new(cartLineId);

        StockAdjustmentCart? cart = await HandleApiCall(() =>
            _stockAdjustmentApiClient.RemoveItemFromStockAdjustment(_appState.Cart.State.Id, request)
        );
        if (cart == null)
            return false;
        _appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(cart));
        return true;
    }

    /// <summary>
    /// Submits the active adjustment with an optional comment. On success the cart is cleared
    /// rather than replaced, which ends the transaction so NewStockAdjustment can start another.
    /// </summary>
    public async Task<bool> CompleteStockAdjustment(string? comment = null)
    {
        if (_appState.Cart.State == null)
            return false;

        StockAdjustmentCart? cart = await HandleApiCall(() =>
            _stockAdjustmentApiClient.SubmitStockAdjustment(
                _appState.Cart.State.Id,
                new SubmitStockAdjustmentRequest { Comment = comment }
            )
        );
        if (cart == null)
            return false;
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// With no id it deletes the active cart; with an id it deletes that cart, as
    /// NewStockAdjustment does for a paused one. Either way, success resets _appState.Cart.
    /// </summary>
    public async Task<bool> DeleteStockAdjustment(Guid? cartId = null)
    {
        if (cartId == null)
        {
            if (_appState.Cart.State == null)
                return false;
            cartId = _appState.Cart.State.Id;
        }

        StockAdjustmentCart? cart = await HandleApiCall(() =>
            _stockAdjustmentApiClient.DeleteStockAdjustment(cartId.Value)
        );
        if (cart == null)
            return false;
        _appState.Cart.Reset();
        return true;
    }

    /// <summary>
    /// Asks the backend to reprice the active cart and stores the returned cart; on a null result
    /// the existing cart state is left as it was.
    /// </summary>
    public async Task<bool> UpdateCartLinePrices()
    {
        if (_appState.Cart.State == null)
            return false;

        var cartId = _appState.Cart.State.Id;

        StockAdjustmentCart? cart = await HandleApiCall(
            () => _stockAdjustmentApiClient.GetUpdatedPrices(cartId)
        );

        if (cart != null)
        {
            _appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(cart));
            return true;
        }

        return false;
    }
}
