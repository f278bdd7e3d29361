// Stand-in backend: the route of AuthorizationApiClient besides the store routes: the signed-in
// user's profile (GET api/UserProfiles), built from the user in data.json.
using ChainWeb.Shell.Contracts.Users;

namespace InStoreBackend.Routes;

public static class AuthorizationRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        api.MapGet("UserProfiles", (HttpContext context) =>
        {
            var user = store.User(context);
            var access = user.Stores.Count == 0
                ? new StoreAccess { Level = StoreAccessLevel.All }
                : new StoreAccess { Level = StoreAccessLevel.Selected, Stores = user.Stores.Select(s => new StoreReference { StoreNo = s }).ToList() };
            return Results.Ok(new UserProfile
            {
                UserPermissions = new UserPermissions { StoreAccess = access, Permissions = user.Permissions },
                Language = user.Language,
                Region = user.Region
            });
        });
    }
}
