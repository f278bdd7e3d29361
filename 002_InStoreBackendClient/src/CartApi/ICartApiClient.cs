/*
 * Contract for retrieving the user's paused carts, each as a header inside the backend response
 * wrapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;

namespace InStoreBackend.Client.CartApi
{
    public interface ICartApiClient
    {
        Task<InStoreApiResponse<List<CartHeader>>> GetUserPausedCart();
    }
}
