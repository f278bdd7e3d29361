using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.ShelfLocation;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Client.ShelfLocationApi;
using InStoreBackend.Contracts.ShelfLocations;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ShelfLocation
{
    /// <summary>
    /// Service responsible for retrieving shelf location information for items in the app.
    /// </summary>
    /// <remarks>Inherits from InStoreApiService to inherit API helper methods.</remarks>
    public class ShelfLocationService : InStoreApiService, IShelfLocationService
    {
        private readonly IShelfLocationApiClient _shelfLocationApiClient;
        private readonly IAppState _appState;
        /// <summary>
        /// The logger is typed for StockInfoService, so entries from this class appear under that
        /// category.
        /// </summary>
        private readonly ILogger<StockInfoService> _logger;

        public ShelfLocationService(IShelfLocationApiClient shelfLocationApiClient,
                                    IAppState appState,
                                    IErrorPopupManager errorPopupManager,
                                    ILogger<StockInfoService> logger) : base(errorPopupManager, logger)
        {
            _shelfLocationApiClient = shelfLocationApiClient;
            _appState = appState;
            _logger = logger;
        }

        /// <summary>
        /// Retrieves a list of shelf location models associated with the specified item ID.
        /// </summary>
        /// <param name="itemId">The unique identifier of the item for which to retrieve shelf locations. Must be a valid item ID.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of shelf location models
        /// for the specified item.</returns>
        public async Task<List<ShelfLocationModel>> GetShelfLocationForItemDetails(long itemId)
        {
            var store = _appState.CurrentStore.State.StoreNumber;

            var itemShelves = await HandleApiCall(() =>
                _shelfLocationApiClient.GetShelfLocation(itemId, store));

            // Stays null when the call returns null, and that null is stored into the item details
            // and returned despite the non-nullable return type.
            var convertedItemShelves = itemShelves?.Select(ShelfLocationModel.FromBackendShelfLocation)
                                                   .ToList();

            var itemDetails = _appState.ItemDetailsInfo.State;

            // The item-details state may hold no item, in which case the lookup still returns
            // results but nothing is cached.
            if (itemDetails is not null)
            {
                itemDetails.ShelfLocations = convertedItemShelves;
                _appState.ItemDetailsInfo.Set(itemDetails);
            }

            return convertedItemShelves;
        }

        /// <summary>
        /// Search all shelves for matches within the current store.
        /// </summary>
        /// <returns>A list of shelf locations matching the current search.</returns>
        public async Task<List<ShelfLocationModel>?> SearchShelfLocation(string searchText)
        {
            var store = _appState.CurrentStore.State.StoreNumber;

            var itemShelves = await HandleApiCall(() =>
                _shelfLocationApiClient.SearchShelfLocation(searchText, store));

            return itemShelves?.Select(ShelfLocationModel.FromBackendShelfLocation)
                               .ToList();
        }

        /// <summary>
        /// Links the specified item to a shelf and updates the cached item details with the latest shelf locations.
        /// </summary>
        /// <remarks>If the operation is successful, the method updates the cached item details with the
        /// latest shelf locations. If the API call fails or returns no result, the cache is not updated.</remarks>
        /// <param name="itemId">The unique identifier of the item to be linked to the shelf. Must be a valid item ID.</param>
        /// <param name="shelfId">The identifier of the shelf to which the item will be linked. Must correspond to an existing shelf.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the updated list of shelf
        /// locations for the item, or null if the operation fails.</returns>
        public async Task<List<ShelfLocationModel>?> AddItemShelfLink(long itemId, int shelfId)
        {
            // Read before the await so the update below applies to the item that was shown when
            // the link was requested.
            var itemDetails = _appState.ItemDetailsInfo.State;
            var store = _appState.CurrentStore.State.StoreNumber;

            var request = new AddItemShelfLinkRequest(itemId, shelfId);

            var backendResult = await HandleApiCall(() =>
                _shelfLocationApiClient.AddItemShelfLink(request, store));

            // A null result means the call failed; returning before Set keeps the cached shelf
            // list as it was rather than clearing it.
            if (backendResult == null)
            {
                _logger.LogWarning("AddItemShelfLink returned null. State will not be updated.");
                return null;
            }

            var converted = backendResult?
                .Select(ShelfLocationModel.FromBackendShelfLocation)
                .ToList();

            // The backend answers with the item's full shelf list, which replaces the cached one
            // rather than being merged into it.
            if (itemDetails is not null)
            {
                itemDetails.ShelfLocations = converted;
                _appState.ItemDetailsInfo.Set(itemDetails);
            }

            return converted;
        }

        /// <summary>
        /// Removes the association between the specified item and the specified shelf, and updates the cached item
        /// details with the latest shelf locations.
        /// </summary>
        /// <remarks>If the operation is successful, the method updates the cached item details with the
        /// latest shelf locations. If the API call fails or returns no result, the cache is not updated.</remarks>
        /// <param name="itemId">The unique identifier of the item to be removed from the shelf. Must be a valid item ID.</param>
        /// <param name="shelfId">The identifier of the shelf from which the item will be removed. Must correspond to an existing shelf.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the updated list of shelf
        /// locations for the item, or null if the operation fails.</returns>
        public async Task<List<ShelfLocationModel>?> RemoveItemShelfLink(long itemId, int shelfId)
        {
            // Read before the await so the update below applies to the item that was shown when
            // the unlink was requested.
            var itemDetails = _appState.ItemDetailsInfo.State;
            var store = _appState.CurrentStore.State.StoreNumber;

            var request = new RemoveItemShelfLinkRequest(itemId, shelfId);

            var backendResult = await HandleApiCall(() =>
                _shelfLocationApiClient.RemoveItemShelfLink(request, store));

            // A null result means the call failed; returning early keeps the cached shelf list
            // unchanged.
            if (backendResult == null)
            {
                _logger.LogWarning("RemoveItemShelfLink returned null. State will not be updated.");
                return null;
            }

            var converted = backendResult?
                .Select(ShelfLocationModel.FromBackendShelfLocation)
                .ToList();

            // The whole list from the backend replaces the cached one, so the removed shelf drops
            // out without any local filtering.
            if (itemDetails is not null)
            {
                itemDetails.ShelfLocations = converted;
                _appState.ItemDetailsInfo.Set(itemDetails);
            }

            return converted;
        }

        /// <summary>
        /// Assigns the specified shelf as the main shelf for the item and updates the cached item details with the
        /// latest shelf locations.
        /// </summary>
        /// <remarks>If the operation is successful, the method updates the cached item details with the
        /// latest shelf locations. If the API call fails or returns no result, the cache is not updated.</remarks>
        /// <param name="itemId">The unique identifier of the item for which the main shelf is being set. Must be a valid item ID.</param>
        /// <param name="shelfId">The identifier of the shelf to designate as the main shelf for the item. Must correspond to an existing shelf.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of shelf locations for
        /// the item, or null if the operation fails.</returns>
        public async Task<List<ShelfLocationModel>?> SetMainShelf(long itemId, int shelfId)
        {
            // Read before the await so the update below applies to the item that was shown when
            // the change was requested.
            var itemDetails = _appState.ItemDetailsInfo.State;
            var store = _appState.CurrentStore.State.StoreNumber;

            var request = new SetMainShelfRequest(itemId, shelfId);

            var backendResult = await HandleApiCall(() =>
                _shelfLocationApiClient.SetMainShelf(request, store));

            // A null result means the call failed; returning early leaves the previous main shelf
            // in the cache.
            if (backendResult == null)
            {
                _logger.LogWarning("SetMainShelf returned null. State will not be updated.");
                return null;
            }

            var converted = backendResult?
                .Select(ShelfLocationModel.FromBackendShelfLocation)
                .ToList();

            // The backend list replaces the cached one, so the change of main shelf comes from the
            // backend and no flag is edited locally.
            if (itemDetails is not null)
            {
                itemDetails.ShelfLocations = converted;
                _appState.ItemDetailsInfo.Set(itemDetails);
            }

            return converted;
        }

        /// <summary>
        /// Retrieves a list of shelf location models associated with the specified item ID. Doesn't update cache.
        /// </summary>
        /// <remarks>No cache will be updated with this member, so where cached data is required
        /// this should not be used</remarks>
        /// <param name="itemId">The unique identifier of the item for which to retrieve shelf locations. Must be a valid item ID.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of shelf location models
        /// for the specified item.</returns>
        public async Task<List<ShelfLocationModel>?> GetShelfLocation(long itemId)
        {
            // Same call as GetShelfLocationForItemDetails but leaves app state alone, for lookups
            // of items other than the one being shown.
            var store = _appState.CurrentStore.State.StoreNumber;

            var itemShelves = await HandleApiCall(() =>
                _shelfLocationApiClient.GetShelfLocation(itemId, store));

            return itemShelves?.Select(ShelfLocationModel.FromBackendShelfLocation)
                        .ToList();
        }
    }
}
