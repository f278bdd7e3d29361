// Stand-in backend: the route of CartApiClient (api/cart/): the user's paused carts of every type.
namespace InStoreBackend.Routes;

public static class CartApiRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        api.MapGet("cart/paused", (HttpContext context) =>
            Results.Ok(store.PausedCartQueries.SelectMany(query => query(context.UserId())).OrderByDescending(h => h.ModifiedDate).ToList()));
    }
}
