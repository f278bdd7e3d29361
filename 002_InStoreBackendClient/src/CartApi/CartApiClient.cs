/*
 * Fetches the user's paused carts as cart headers through a RestClient created with the api/cart/
 * prefix.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Client;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;

namespace InStoreBackend.Client.CartApi
{
    public class CartApiClient : ICartApiClient
    {
        private readonly RestClient _client;

        public CartApiClient(System.Net.Http.HttpClient httpClient)
        {
            _client = new RestClient(httpClient, "api/cart/");
        }

        public async Task<InStoreApiResponse<List<CartHeader>>> GetUserPausedCart()
        {
            // The response wrapper is returned as is, errors included, so callers must check it.
            return await _client.GetAsJsonAsync<List<CartHeader>>("paused");
        }
    }
}
