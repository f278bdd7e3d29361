using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Client.InternalTransferApi;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.InternalTransfer;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.InternalTransfer
{
    /// <summary>
    /// Cart service for internal transfers between stores. Every call works on the single cart held
    /// in app state, and every change replaces that cart with the backend's returned copy.
    /// </summary>
    public class InternalTransferService : InStoreApiService, IInternalTransferService
    {
        readonly IAppState appState;

        readonly IPopupService popupService;

        readonly IInternalTransferApiClient internalTransferApi;

        public InternalTransferService(
            IAppState appState,
            IPopupService popupService,
            IErrorPopupManager errorPopupManager,
            IInternalTransferApiClient internalTransferApiClient,
            ILogger<StockTransactionService> logger)
            : base(errorPopupManager, logger)
        {
            this.appState = appState;
            this.popupService = popupService;
            this.internalTransferApi = internalTransferApiClient;
        }

        /// <summary>
        /// Creates a new internal transfer.
        /// </summary>
        /// <remarks>Create a new cart.</remarks>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> NewInternalTransfer(int destinationeStoreNumber)
        {
            // Only one cart can be open at a time. A matching cart is reused, while a cart of
            // another type blocks creation until it is completed or deleted.
            if (appState.Cart.State is not null)
            {
                if (appState.Cart.State.TransactionType == TransactionType.InternalTransfer)
                {
                    // Current cart is already an internal transfer cart.
                    return true;
                }

                // The popup names the transaction type of the cart that is open, so staff know
                // which one to finish first.
                await popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], appState.Cart.State.TransactionType),
                    LanguageService.Instance["Ok"]);
                return false;
            }

            // The source store is always the current store, so only the destination comes from the
            // caller.
            var request = new CreateInternalTransferRequest(
                appState.CurrentStore.State.StoreNumber,
                destinationeStoreNumber);

            var cart = await HandleApiCall(() =>
                internalTransferApi.CreateInternalTransfer(request));
            // A null result from HandleApiCall means the call failed. The app state is left
            // unchanged, with no cart set.
            if (cart is null)
                return false;

            appState.Cart.Set(InternalTransferCartModel.FromBackendCart(cart));
            return true;
        }

        /// <summary>
        /// Adds an item to an internal transfer cart.
        /// </summary>
        /// <remarks>Add new item line to a cart.</remarks>
        /// <param name="scanCode">Ean code for the StockAdjustment to add.</param>
        /// <param name="quantityDiff">The quantity difference for the item to add.</param>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> AddItemToInternalTransfer(string scanCode, decimal quantityDiff = 1)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // The cart id is copied before the await, so the request targets the cart that was
            // open when the call started.
            var cartId = appState.Cart.State.Id;
            // The quantity is sent in single units. The default of 1 adds one scanned piece.
            var request = new AddItemToInternalTransferRequest(
                scanCode,
                new ItemQuantity { Quantity = quantityDiff, UnitOfMeasure = UnitOfMeasure.Single });

            var result = await HandleApiCall(() =>
                internalTransferApi.AddItemToInternalTransfer(cartId, request));

            // On failure the local cart is kept as it was, so the screen does not show a line the
            // backend never added.
            if (result is null)
                return false;

            appState.Cart.Set(InternalTransferCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Deletes an item from an internal transfer cart.
        /// </summary>
        /// <remarks>Delete an item line from a cart.</remarks>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> DeleteItemFromInternalTransfer(string scanCode)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // Lines are removed by scan code, not by line position.
            var request = new RemoveItemFromInternalTransferRequest(scanCode);

            var result = await HandleApiCall(() =>
                internalTransferApi.RemoveItemFromInternalTransfer(
                    appState.Cart.State.Id,
                    request));

            if (result is null)
                return false;

            appState.Cart.Set(InternalTransferCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Completes an internal transfer cart.
        /// Registers the internal transfer in the system.
        /// </summary>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> CompleteInternalTransfer()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // A null result means the transfer was not registered, so the cart is kept.
            var result = await HandleApiCall(() =>
                internalTransferApi.SubmitInternalTransfer(appState.Cart.State.Id));

            if (result is null)
                return false;

            appState.Cart.Reset();
            return true;
        }

        /// <summary>
        /// Deletes an internal transfer cart and all its item lines from the system.
        /// </summary>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> DeleteInternalTransfer()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // Ignore the result here.
            await HandleApiCall(() =>
                internalTransferApi.DeleteInternalTransfer(appState.Cart.State.Id));

            appState.Cart.Reset();
            return true;
        }
    }
}
