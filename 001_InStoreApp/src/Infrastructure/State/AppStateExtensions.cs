/*
 * Tells whether the current user's permissions include a cashier operation; false when no user is
 * loaded.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Infrastructure.State;

public static class AppStateExtensions
{
    public static bool UserHasAccessTo(this IAppState appState, CashierOperation operation)
    {
        return appState.User.State?.Permissions.Any(x => x.CashierOperation == operation) == true;
    }
}
