/*
 * Runs item searches against the backend, capped at 20 results with a 180-second timeout. It
 * converts the backend items to app models and stores them in shared app state as the current
 * search results. A null response returns an empty list and leaves the stored results untouched.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item;
using InStoreApp.Models.Procurement.PurchaseOrder;
using InStoreBackend.Client.ItemApi;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.SearchItem
{
    public class SearchItemService : ISearchItemService
    {
        private readonly IItemApiClient _itemApiClient;
        private readonly IAppState _appState;

        public const int SearchResultsLimit = 20;
        private const int CancellationTokenTimeoutMs = 180000;

        public SearchItemService(IItemApiClient itemApiClient, IAppState appState)
        {
            _itemApiClient = itemApiClient;
            _appState = appState;
        }

        public async Task<List<ItemModel>> SearchForItem(string searchQuery)
        {
            using var cts = new CancellationTokenSource(CancellationTokenTimeoutMs);

            // If the response's Value is null, the null-conditional chain yields null instead of
            // throwing, which the check below turns into an empty list.
            var searchResults = (await _itemApiClient.SearchItems(searchQuery, SearchResultsLimit, cts.Token)).Value?
                .Select(ItemModel.FromBackendItem)
                .ToList();

            if (searchResults == null)
            {
                return [];
            }

            _appState.SearchResults.Set(searchResults);

            return searchResults;
        }
        
        public async Task<List<ItemModel>> SearchForItemForPurchaseOrder(string searchQuery)
        {
            using var cts = new CancellationTokenSource(CancellationTokenTimeoutMs);

            var storeId = _appState.CurrentStore.State.StoreId;
            // A supplier number is sent only when the cart is a purchase-order cart with a
            // supplier set; otherwise null is passed.
            var supplierId = (_appState.Cart.State as PurchaseOrderCartModel)?.Supplier?.Number;

            var searchResults = (await _itemApiClient.SearchItemsForPurchaseOrder(searchQuery, storeId, supplierId, SearchResultsLimit, cts.Token)).Value?
                .Select(ItemModel.FromBackendItem)
                .ToList();

            if (searchResults == null)
            {
                return [];
            }

            _appState.SearchResults.Set(searchResults);

            return searchResults;
        }

        public void ClearSearchResults()
        {
            // Clears the stored results with Reset and a new empty list, rather than the Set calls
            // the searches make.
            _appState.SearchResults.Reset(new List<ItemModel>());
        }
    }
}
