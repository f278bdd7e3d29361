using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreBackend.Client.StockInfoApi;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.StockInfo
{
    /// <summary>
    /// Service responsible for retrieving stock information for items in the app.
    /// </summary>
    /// <remarks>Inherits from InStoreApiService to inherit API helper methods.</remarks>
    public class StockInfoService : InStoreApiService, IStockInfoService
    {
        private readonly IAppState _appState;
        private readonly IStockInfoApiClient _stockInfoApiClient;

        /// <summary>
        /// Initializes a new instance of the StockInfoService class.
        /// </summary>
        /// <param name="appState">The application state instance used to manage and access application-level data.</param>
        /// <param name="stockInfo">The API client used to retrieve stock information from the backend service.</param>
        /// <param name="errorPopupManager">The manager responsible for displaying error popups to the user.</param>
        /// <param name="logger">The logger instance used for logging service operations and errors.</param>
        public StockInfoService(IAppState appState,
                                IStockInfoApiClient stockInfo,
                                IErrorPopupManager errorPopupManager,
                                ILogger<StockInfoService> logger) : base(errorPopupManager, logger)
        {
            _appState = appState;
            _stockInfoApiClient = stockInfo;
        }

        /// <summary>
        /// Get available stock for the current item in the currently selected store, and the stock in other stores.
        /// </summary>
        /// <returns>Item stock info, and optionally the stock available in other stores.</returns>
        public async Task<ItemStockInfo?> GetItemStock()
        {
            // The item details are read once and this same object is mutated below, so the
            // current-store stock is written to it even when the other-stores call fails.
            var itemDetails = _appState.ItemDetailsInfo.State;
            var storeNo = _appState.CurrentStore.State.StoreNumber;

            // HandleApiCall comes from the base class; a null result here is treated as failure
            // and nothing in state changes.
            var itemStockInfo = await HandleApiCall(() =>
                _stockInfoApiClient.GetStockInfoForItem(storeNo, itemDetails.BaseItem.Id));

            if (itemStockInfo == null)
            {
                return null;
            }

            // Assigned before the other-stores call so the current-store stock is returned even if
            // that second call yields null.
            itemDetails.StockInfo = ItemStockInfo.Convert(itemStockInfo);

            var availableStockInOtherStores = await HandleApiCall(() =>
                 _stockInfoApiClient.GetStockInfoForOtherStores(storeNo, itemDetails.BaseItem.Id));

            if (availableStockInOtherStores == null)
            {
                // Without other-store data the details are not pushed back through Set, so state
                // listeners are not notified of this stock value.
                return itemDetails.StockInfo;
            }

            // Total across every other store, e.g. stocks 3, 0 and 5 give 8.
            itemDetails.StockInfo.StockInOtherStores = availableStockInOtherStores.Sum(x => x.Stock);
            itemDetails.StockInfo.StoreAvailableStocks = availableStockInOtherStores.ToList();
            _appState.ItemDetailsInfo.Set(itemDetails);
            return itemDetails.StockInfo;
        }

        /// <summary>
        /// Fetches stock information for a specific item from a specified store.
        /// </summary>
        /// <param name="itemId">The unique identifier of the item to fetch stock for.</param>
        /// <param name="storeNo">The store number from which to retrieve stock information.</param>
        /// <returns>An <see cref="ItemStockInfo"/> object containing stock details for the specified item and store; otherwise,
        /// <see langword="null"/> if no stock information is available.</returns>
        public async Task<ItemStockInfo?> GetItemStock(long itemId, int storeNo)
        {
            // Uses only the given store and item and never touches app state, so it suits looking
            // up stores other than the current one.
            var itemStockInfo = await HandleApiCall(() =>
                _stockInfoApiClient.GetStockInfoForItem(storeNo, itemId));

            if (itemStockInfo == null)
            {
                return null;
            }

            return ItemStockInfo.Convert(itemStockInfo);
        }
    }
}
