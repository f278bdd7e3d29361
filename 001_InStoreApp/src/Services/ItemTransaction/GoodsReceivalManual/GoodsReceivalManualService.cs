using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.GoodsReceival;
using InStoreApp.Services.Language;
using InStoreBackend.Client.GoodsReceivalManualApi;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemTransaction.GoodsReceivalManual
{
    /// <summary>
    /// Cart service for manual goods receipts. It follows the same single-cart rules as the other
    /// cart services and stores the backend's cart in app state after each change.
    /// </summary>
    public class GoodsReceivalManualService : InStoreApiService, IGoodsReceivalManualService
    {
        readonly IAppState appState;

        readonly IPopupService popupService;

        readonly IGoodsReceivalManualApiClient goodsReceivalApi;

        public GoodsReceivalManualService(
            IAppState appState,
            IPopupService popupService,
            IGoodsReceivalManualApiClient goodsReceivalApi,
            IErrorPopupManager errorPopupManager,
            ILogger<GoodsReceivalManualService> logger) : base(errorPopupManager, logger)
        {
            this.appState = appState;
            this.popupService = popupService;
            this.goodsReceivalApi = goodsReceivalApi;
        }

        /// <summary>
        /// Creates a new goods receival.
        /// </summary>
        /// <remarks>Create a new cart.</remarks>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> CreateNewGoodsReceival()
        {
            // Check if a cart already exists and if it is a goods receival.
            if (appState.Cart.State is not null)
            {
                // An open goods receival cart is reused as it is. Any other open transaction
                // blocks creation and shows an error popup.
                if (appState.Cart.State.TransactionType == TransactionType.GoodsReceival)
                {
                    // Current cart is already a goods receival cart.
                    return true;
                }

                // A cart for other transaction als already started.
                await popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], appState.Cart.State.TransactionType),
                    LanguageService.Instance["Ok"]);
                return false;
            }

            // The receipt is created for the current store only. A null response means failure,
            // and no cart is set.
            var serviceResponse = await HandleApiCall(() =>
                goodsReceivalApi.CreateGoodsReceivalManual(new CreateGoodsReceivalManualRequest(appState.CurrentStore.State.StoreNumber)));
            if (serviceResponse is null)
                return false;

            appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(serviceResponse));
            return true;
        }

        /// <summary>
        /// Adds an item to a goods receival cart.
        /// </summary>
        /// <remarks>Add new item line to a cart.</remarks>
        /// <param name="scanCode">Ean code for the GoodsReceival to add.</param>
        /// <param name="quantityDiff">The quantity difference for the item to add.</param>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> AddItemToGoodsReceival(string scanCode, decimal quantityDiff = 1)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // The id is captured before the await, so the request keeps the cart that was open
            // when it was made.
            var cartId = appState.Cart.State.Id;

            var result = await HandleApiCall(() =>
                goodsReceivalApi.AddItemToGoodsReceivalManual(cartId, new AddItemToGoodsReceivalManualRequest(scanCode,
                    new ItemQuantity
                    {
                        Quantity = quantityDiff,
                        UnitOfMeasure = UnitOfMeasure.Single
                    })));

            // If adding fails, the previous cart stays in app state.
            if (result is null)
                return false;

            appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Deletes an item from a goods receival cart.
        /// </summary>
        /// <remarks>Delete an item line from a cart.</remarks>
        /// <param name="scanCode">Ean code for the GoodsReceival to delete.</param>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> DeleteItemFromGoodsReceival(string scanCode)
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            var result = await HandleApiCall(() =>

                goodsReceivalApi.RemoveItemFromGoodsReceivalManual(appState.Cart.State.Id,
                    new RemoveItemFromGoodsReceivalManualRequest(scanCode)));

            // If removing fails, the previous cart stays in app state.
            if (result is null)
                return false;

            appState.Cart.Set(GoodsReceivalManualCartModel.FromBackendCart(result));
            return true;
        }

        /// <summary>
        /// Completes a goods receival cart.
        /// Registers the goods receival in the system.
        /// </summary>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> CompleteGoodsReceival()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // If submitting fails, the cart stays in app state.
            var result = await HandleApiCall(() =>
                goodsReceivalApi.SubmitGoodsReceivalManual(appState.Cart.State.Id));
            if (result is null)
                return false;

            appState.Cart.Reset();
            return true;
        }

        /// <summary>
        /// Deletes a Goods Receival cart and all its item lines from the system.
        /// </summary>
        /// <returns>True if the operation succeeded; otherwise, false.</returns>
        public async Task<bool> DeleteGoodsReceival()
        {
            if (appState.Cart.State is null)
            {
                return false;
            }

            // Ignore the result here.
            await HandleApiCall(() =>
                goodsReceivalApi.DeleteGoodsReceivalManual(appState.Cart.State.Id));

            appState.Cart.Reset();
            return true;
        }

        /// <summary>
        /// Creates a Goods Receival cart and adds items to it.
        /// </summary>
        /// <param name="ean">The item's barcode.</param>
        /// <returns>A task that represents the asynchronous operation. The task
        /// result contains a boolean indicating whether the operation was successful.
        /// </returns>
        public async Task<bool> CreateCartAddItems(string ean)
        {
            // This reuses an open goods receival cart if one exists. The result of adding the item
            // is not checked, so true only means a cart is available.
            if (await CreateNewGoodsReceival())
            {
                await AddItemToGoodsReceival(ean);
                return true;
            }
            return false;
        }
    }
}
