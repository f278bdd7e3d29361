/*
 * Wraps the goods-receival cart HTTP endpoints behind IGoodsReceivalApiClient, each method
 * forwarding in one call to a single RestClient built over the injected HttpClient. Every method
 * returns the cart wrapped in InStoreApiResponse, and the methods share no state beyond that
 * client.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Requests;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.GoodsReceivalApi
{
    public class GoodsReceivalApiClient : IGoodsReceivalApiClient
    {
        private readonly RestClient _client;

        public GoodsReceivalApiClient(HttpClient httpClient)
        {
            // The route prefix is set once here, so each method below passes either no path
            // (create) or a path built from the cart id.
            _client = new RestClient(httpClient, "api/goodsReceival/");
        }

        public Task<InStoreApiResponse<GoodsReceivalCart>> CreateGoodsReceival(CreateGoodsReceivalRequest request)
        {
            return _client.PostAsJsonAsync<GoodsReceivalCart>(request);
        }
        public Task<InStoreApiResponse<GoodsReceivalCart>> GetGoodsReceival(Guid cartId)
        {
            return _client.GetAsJsonAsync<GoodsReceivalCart>($"{cartId}");
        }

        public Task<InStoreApiResponse<GoodsReceivalCart>> SubmitGoodsReceival(Guid cartId)
        {
            // Submit and create both POST; submit is told apart by the cart id in the path and
            // sends no body.
            return _client.PostAsJsonAsync<GoodsReceivalCart>($"{cartId}", null);
        }

        public Task<InStoreApiResponse<GoodsReceivalCart>> DeleteGoodsReceival(Guid cartId)
        {
            return _client.DeleteAsJsonAsync<GoodsReceivalCart>($"{cartId}", null);
        }

        public Task<InStoreApiResponse<GoodsReceivalCart>> AddItemToGoodsReceival(Guid cartId, AddItemToGoodsReceivalRequest request)
        {
            return _client.PutAsJsonAsync<GoodsReceivalCart>($"{cartId}/items", request);
        }

        public Task<InStoreApiResponse<GoodsReceivalCart>> RemoveItemFromGoodsReceival(Guid cartId, RemoveItemFromGoodsReceivalRequest request)
        {
            // Unlike DeleteGoodsReceival, this DELETE carries a request body and targets the
            // cart's items path.
            return _client.DeleteAsJsonAsync<GoodsReceivalCart>($"{cartId}/items", request);
        }
    }
}
