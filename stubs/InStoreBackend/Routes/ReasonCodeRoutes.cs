// Stand-in backend: the route of ReasonCodesApiClient (api/reasoncodes/{type}/{reason|action}):
// the reason and action codes of data.json for a transaction type; no kind given gives both.
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Routes;

public static class ReasonCodeRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        api.MapGet("reasoncodes/{transactionType}/{reasonCodeType?}", (TransactionType transactionType, ReasonCodeType? reasonCodeType) =>
            Results.Ok((store.Data.ReasonCodes.GetValueOrDefault(transactionType) ?? [])
                .Where(r => reasonCodeType is null || r.ReasonCodeType == reasonCodeType)
                .ToList()));
    }
}
