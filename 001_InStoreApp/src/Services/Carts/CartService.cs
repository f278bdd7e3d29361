using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreBackend.Client.CartApi;
using InStoreBackend.Contracts.Cart;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.Carts;

public class CartService : InStoreApiService, ICartService
{
    private readonly ICartApiClient cartApi;
    private readonly IAppState appState;
    public CartService(ICartApiClient cartApiClient, IAppState appState, IErrorPopupManager errorPopupManager, ILogger<CartService> logger) : base(errorPopupManager, logger)
    {
        cartApi = cartApiClient;
        this.appState = appState;
    }

    /// <summary>
    /// Gets all paused carts for the currentUser and stores them in the app state
    /// </summary>
    /// <returns>True once the paused carts have been stored</returns>
    public async Task<bool> GetPausedCart()
    {
        // HandleApiCall can give null on failure; that value is still stored and true is returned
        // regardless.
        List<CartHeader> pausedCarts = await HandleApiCall(() => cartApi.GetUserPausedCart());
        appState.PausedCarts.Set(pausedCarts);
        return true;
    }
}
