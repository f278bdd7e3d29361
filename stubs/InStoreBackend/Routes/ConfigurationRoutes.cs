// Stand-in backend: routes of ConfigurationApiClient (api/configuration/): the store
// configuration options of data.json (the same for every store) and each user's own settings.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Configuration;

namespace InStoreBackend.Routes;

public static class ConfigurationRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("configuration");

        ConfigOption Option(string key) =>
            store.Data.Options.FirstOrDefault(o => string.Equals(o.Key, key, StringComparison.OrdinalIgnoreCase))
            ?? throw ApiException.NotFound(InStoreApiErrorCode.ConfigOptionNotFound, $"No option {key}");

        group.MapGet("{storeNo:int}", (int storeNo) =>
        {
            store.Store(storeNo);
            return Results.Ok(new AppConfig { Options = store.Data.Options });
        });
        group.MapGet("{storeNo:int}/{key}", (int storeNo, string key) =>
        {
            store.Store(storeNo);
            return Results.Ok(Option(key));
        });
        group.MapGet("options/{key}", (string key) => Results.Ok(Option(key)));
        group.MapGet("user", (HttpContext context) =>
            Results.Ok(store.UserConfigurations.GetValueOrDefault(store.User(context).Sub) ?? new UserConfiguration { Language = "en" }));
        group.MapPut("user", (HttpContext context, UserConfiguration configuration) =>
        {
            var user = store.User(context);
            var quickActions = configuration.QuickActions ?? [];
            if (quickActions.Count > InStoreApiConstants.MaxQuickActionsCount)
                throw ApiException.BadRequest(InStoreApiErrorCode.UserConfigurationTooManyQuickActions, "Too many quick actions");
            if (quickActions.Any(a => !Enum.IsDefined(a)))
                throw ApiException.BadRequest(InStoreApiErrorCode.InvalidTransactionGroup, "Unknown transaction group");
            if (quickActions.Distinct().Count() != quickActions.Count)
                throw ApiException.BadRequest(InStoreApiErrorCode.DuplicateTransactionGroup, "A quick action is given twice");
            store.UserConfigurations[user.Sub] = configuration with { QuickActions = quickActions };
            return Results.Ok(store.UserConfigurations[user.Sub]);
        });
    }
}
