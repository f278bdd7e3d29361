// Stand-in backend: routes of StoreApiClient (api/stores/), also read by AuthorizationApiClient.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class StoreRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("stores");

        // $filter (OData) is not read: every store is in the answer, paged by $top and $skip.
        group.MapGet("", ([FromQuery(Name = "$top")] int? top, [FromQuery(Name = "$skip")] int? skip) =>
            Results.Ok(store.Data.Stores.Skip(skip ?? 0).Take(top is > 0 ? top.Value : int.MaxValue).ToList()));
        group.MapGet("all", () => Results.Ok(store.Data.Stores));
        group.MapGet("{id:int}", (int id) => Results.Ok(store.Data.Stores.FirstOrDefault(s => s.Id == id)
                                                       ?? throw ApiException.NotFound(InStoreApiErrorCode.StoreNotFound, $"Store id {id} not found")));
        group.MapPost("getbystorenumbers", (StoreInfoRequest request) =>
            Results.Ok(store.Data.Stores.Where(s => request.StoreNumbers.Contains(s.StoreNo)).ToList()));
        group.MapGet("byexternalnumber/{externalStoreNumber}", (string externalStoreNumber) =>
            Results.Ok(store.Data.Stores.FirstOrDefault(s => string.Equals(s.ExternalNumber, externalStoreNumber, StringComparison.OrdinalIgnoreCase))
                       ?? throw ApiException.NotFound(InStoreApiErrorCode.StoreNotFound, $"Store {externalStoreNumber} not found")));
    }
}
