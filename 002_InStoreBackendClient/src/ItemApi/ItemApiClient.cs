/*
 * Builds the relative URLs for item lookups and fetches them as JSON through a RestClient that
 * carries the "api/items/" prefix. Plain search builds its query string inline. The three
 * purchase-order lookups share CreateQueryForPurchaseOrder, which puts the store id in the path
 * and adds the optional top, supplierNo and query parameters. Single-item lookups put a scan code,
 * sales code or item id straight into the path. Every method here passes the caller's cancellation
 * token through to the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;
using InStoreBackend.Contracts.Items.Request;

namespace InStoreBackend.Client.ItemApi
{
    public class ItemApiClient : IItemApiClient
    {
        private readonly RestClient _client;

        public ItemApiClient(HttpClient httpClient)
        {
            _client = new RestClient(httpClient, "api/items/");
        }

        public Task<InStoreApiResponse<List<Item>>> SearchItems(string searchQuery, int top = 10, CancellationToken cancellationToken = default)
        {
            var queryParameters = new List<string>();

            // A top of zero or below leaves the parameter out, so the server's own limit applies;
            // the default is 10.
            if (top > 0)
            {
                queryParameters.Add($"top={top}");
            }

            // Null, empty or whitespace-only queries are dropped. Other queries are escaped, so
            // SearchItems("red shoe", 5) requests "search?top=5&query=red%20shoe", and
            // SearchItems("", 0) requests just "search".
            if (!string.IsNullOrWhiteSpace(searchQuery))
            {
                queryParameters.Add($"query={Uri.EscapeDataString(searchQuery)}");
            }

            var url = "search";

            if (queryParameters.Count > 0)
            {
                url += "?" + string.Join('&', queryParameters);
            }

            return _client.GetAsJsonAsync<List<Item>>(url, cancellationToken);
        }

        public Task<InStoreApiResponse<List<Item>>> SearchItemsForPurchaseOrder(string searchQuery, int storeId, string? supplierNo = default, int top = 10, CancellationToken cancellationToken = default)
        {
            // Passes its top through; the other purchase-order lookups use the helper's default of
            // 0, so their URLs never contain top.
            var url = CreateQueryForPurchaseOrder(searchQuery, storeId,"search",supplierNo, top);

            return _client.GetAsJsonAsync<List<Item>>(url, cancellationToken);
        }

        public Task<InStoreApiResponse<DetailedItem>> GetDetailedItem(long id, int storeNumber, CancellationToken cancellationToken = default)
        {
            // The store number comes before the item id in the path, the reverse of the parameter
            // order.
            return _client.GetAsJsonAsync<DetailedItem>($"getDetailedItemById/{storeNumber}/{id}", cancellationToken);
        }

        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItem(string scanCode, CancellationToken cancellationToken = default)
        {
            // The scan code is placed into the path without escaping, so it is sent exactly as
            // given.
            return _client.GetAsJsonAsync<SimpleItem>($"getSimpleItem/{scanCode}",cancellationToken);
        }
        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemBySalesCode(string salesCode,
            CancellationToken cancellationToken = default)
        {
            return _client.GetAsJsonAsync<SimpleItem>($"getSimpleItemBySalesCode/{salesCode}", cancellationToken);
        }

        public Task<InStoreApiResponse<IEnumerable<SimpleItemModel>>> GetItemsForModel(GetAllItemsForModelRequest request,CancellationToken cancellationToken = default)
        {
             // The model number is always added, even when empty. Size and color are added only
             // when non-empty, and none of the three is escaped; ModelNumber "M1", Size "" and
             // Color "red" give "getItemsForModel?modelNumber=M1&color=red".
             string url = $"getItemsForModel?modelNumber={request.ModelNumber}";
             url += !string.IsNullOrEmpty(request.Size) ? $"&size={request.Size}" : "";
             url += !string.IsNullOrEmpty(request.Color) ? $"&color={request.Color}" : "";
             return _client.GetAsJsonAsync<IEnumerable<SimpleItemModel>>(url, cancellationToken);
        }

        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemForPurchaseOrder(string scanCode, int storeId, string? supplierNo = default, CancellationToken cancellationToken = default)
        {
            var url = CreateQueryForPurchaseOrder(scanCode, storeId,"getSimpleItemForPurchaseOrder",supplierNo);

            return _client.GetAsJsonAsync<SimpleItem>(url, cancellationToken);
        }
        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemForPurchaseOrderBySalesCode(string salesCode, int storeId,
            string? supplierNo = null, CancellationToken cancellationToken = default)
        {
            var url = CreateQueryForPurchaseOrder(salesCode, storeId,"getSimpleItemForPurchaseOrderBySalesCode",supplierNo);

            return _client.GetAsJsonAsync<SimpleItem>(url, cancellationToken);
        }

        /// <summary>
        /// Parameters are always added in the order top, supplierNo, query. For example ("abc", 12,
        /// "search", "S1", 10) yields "search/12?top=10&amp;supplierNo=S1&amp;query=abc".
        /// </summary>
        private string CreateQueryForPurchaseOrder(string searchText, int storeId, string endPoint, string? supplierNo = default, int top = 0)
        {
            var queryParameters = new List<string>();

            if (top > 0)
            {
                queryParameters.Add($"top={top}");
            }

            // Only null is skipped here, so an empty supplier number still adds "supplierNo=". The
            // value is not escaped.
            if (supplierNo != null)
            {
                queryParameters.Add($"supplierNo={supplierNo}");
            }

            if (!string.IsNullOrWhiteSpace(searchText))
            {
                queryParameters.Add($"query={Uri.EscapeDataString(searchText)}");
            }

            // The store id always follows the endpoint name as a path segment, whether or not any
            // query parameters follow.
            var url = $"{endPoint}/{storeId}";

            if (queryParameters.Count > 0)
            {
                url += "?" + string.Join('&', queryParameters);
            }

            return url;
        }
    }
}
