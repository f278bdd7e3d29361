/*
 * Lists environments as items, reports the current one, says whether switching may be shown, and
 * switches asynchronously.
 */
namespace InStoreApp.Infrastructure.Settings;

public interface IEnvironmentManager
{
    Task SwitchEnvironment(AzEnvironment environment);

    bool CanShowSwitchEnvironment();

    List<EnvironmentItem> GetEnvironmentsList();

    EnvironmentItem GetCurrentEnvironmentItem();

    string GetCurrentEnvironment();
}
