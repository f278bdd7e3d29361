using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Client.StockAdjustmentApi;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.StockAdjustment;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.AdjustStock
{
    /// <summary>
    /// Cart service for stock adjustments with reason codes. It keeps the same one-open-cart rule
    /// as the other cart services.
    /// </summary>
    public class AdjustStockService : InStoreApiService, IAdjustStockService
    {
        readonly IAppState appState;

        readonly IPopupService popupService;

        readonly IStockAdjustmentApiClient stockAdjustmentApi;

        public AdjustStockService(
            IAppState appState,
            IPopupService popupService,
            IErrorPopupManager errorPopupManager,
            IStockAdjustmentApiClient stockAdjustmentApiClient,
            ILogger<StockTransactionService> logger)
            : base(errorPopupManager, logger)
        {
            this.appState = appState;
            this.popupService = popupService;
            this.stockAdjustmentApi = stockAdjustmentApiClient;
        }

        /// <summary>
        /// Creates a new stock adjustment.
        /// </summary>
        /// <remarks>Create a new cart.</remarks>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> NewStockAdjustment()
        {
            // Check if a cart already exists and if it is a stock adjustment.
            if (appState.Cart.State is not null)
            {
                // An existing stock adjustment cart is reused. A cart of another type blocks
                // creation and shows the error popup.
                if (appState.Cart.State.TransactionType == TransactionType.StockAdjustment)
                {
                    // Current cart is already an StockAdjustment cart.
                    return true;
                }

                // A cart for other transaction als already started.
                await popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], appState.Cart.State.TransactionType),
                    LanguageService.Instance["Ok"]);
                return false;
            }

            // The adjustment is always made for the current store.
            var request = new CreateStockAdjustmentRequest(appState.CurrentStore.State.StoreNumber);

            var cart = await HandleApiCall(() => stockAdjustmentApi.CreateStockAdjustment(request));
            if (cart is null)
                return false;

            appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(cart));
            return true;
        }

        /// <summary>
        /// Adds a line by scan code. A positive or negative quantity is passed through as it is, in
        /// single units.
        /// </summary>
        public async Task<bool> AddItemToStockAdjustment(string scanCode, decimal quantityDiff = 1)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // The id is captured before the await, so the request uses the cart open at call time.
            var cartId = appState.Cart.State.Id;
            var itemQuantity = new ItemQuantity { Quantity = quantityDiff, UnitOfMeasure = UnitOfMeasure.Single };
            var request = new AddItemToStockAdjustmentRequest(scanCode, itemQuantity);
            var result = await HandleApiCall(() =>
                stockAdjustmentApi.AddItemToStockAdjustment(cartId, request));

            // On failure the cart in app state is left untouched.
            if (result is null)
                return false;

            appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Removes the line that matches the scan code. The state is only replaced if the backend
        /// returns a cart.
        /// </summary>
        public async Task<bool> DeleteItemFromStockAdjustment(string scanCode)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            var request = new RemoveItemFromStockAdjustmentRequest(scanCode);
            var result = await HandleApiCall(() =>
                stockAdjustmentApi.RemoveItemFromStockAdjustment(
                    appState.Cart.State.Id,
                    request));

            if (result is null)
                return false;

            appState.Cart.Set(StockAdjustmentCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Completes a stock adjustment cart.
        /// Registers the stock adjustment in the system.
        /// </summary>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> CompleteStockAdjustment()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // The local cart is kept when the submit did not return a result.
            var result = await HandleApiCall(() =>
                stockAdjustmentApi.SubmitStockAdjustment(appState.Cart.State.Id));

            if (result is null)
                return false;

            appState.Cart.Reset();
            return true;
        }

        /// <summary>
        /// Deletes the backend cart and then always clears the local cart, ignoring the call's
        /// result.
        /// </summary>
        public async Task<bool> DeleteStockAdjustment()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // Ignore the result here.
            await HandleApiCall(() =>
                stockAdjustmentApi.DeleteStockAdjustment(appState.Cart.State.Id));

            appState.Cart.Reset();
            return true;
        }

        /// <summary>
        /// Sends the reason code id for the open cart. The local cart is not updated, and true is
        /// returned even if the call failed.
        /// </summary>
        public async Task<bool> SetReasonCode(Models.ReasonCode reasonCode)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // Ignore the result here.
            await HandleApiCall(() =>
                stockAdjustmentApi.SetReasonCode(appState.Cart.State.Id,
                    new InStoreBackend.Contracts.ReasonCodes.ReasonCode { Code = reasonCode.Id }));
            return true;
        }

        /// <summary>
        /// Creates a stock adjustment cart and adds items to it.
        /// </summary>
        /// <param name="ean">The item's barcode.</param>
        /// <returns>A task that represents the asynchronous operation. The task
        /// result contains a boolean indicating whether the operation was successful.
        /// </returns>
        public async Task<bool> CreateCartAddItems(string ean)
        {
            // This reuses an open stock adjustment cart. The add result is not checked, so true
            // only means a cart exists.
            if (await NewStockAdjustment())
            {
                await AddItemToStockAdjustment(ean);
                return true;
            }
            return false;
        }
    }
}
