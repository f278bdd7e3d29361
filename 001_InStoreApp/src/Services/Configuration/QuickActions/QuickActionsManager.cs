/*
 * Maintains the user's quick actions as a list of transaction groups, capped at five entries, kept
 * inside the user configuration of the user configuration service. Adding or removing reads the
 * current configuration, maps the transaction type to its group, edits the list in place and saves
 * the whole configuration back. When the save returns null, a configuration error popup is shown.
 * The read-only checks use the same type-to-group mapping, so every comparison is between groups
 * rather than transaction types.
 */
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Services.Configuration.QuickActions;

public class QuickActionsManager : IQuickActionsManager
{
    private IUserConfigurationService userConfigurationService;
    private IPopupService popupService;

    public QuickActionsManager(IUserConfigurationService userConfigurationService, IPopupService popupService)
    {
        this.userConfigurationService = userConfigurationService;
        this.popupService = popupService;
    }

    public IEnumerable<TransactionGroup> QuickActions => userConfigurationService.UserConfiguration.QuickActions;

    public async Task AddQuickAction(TransactionType transactionType)
    {
        var userConfig = userConfigurationService.UserConfiguration;
        var transactionGroups = userConfig.QuickActions;
        var transactionGroupToAdd = TransactionConverter.GetTransactionGroup(transactionType);

        // Adding does nothing when the list already holds five groups or already contains this
        // group. In that case no duplicate is added and no save is attempted.
        if (transactionGroups.Count >= 5 || transactionGroups.Contains(transactionGroupToAdd))
        {
            return;
        }

        transactionGroups.Add(transactionGroupToAdd);
        // A null result from the save is the only failure signal checked here; the list has
        // already been changed when this runs.
        if (await userConfigurationService.SaveUserConfiguration(userConfig) is null)
        {
            await popupService.DisplayInformationPopup(Language.LanguageService.Instance["Error"], Language.LanguageService.Instance["ApiError_UserConfiguration"], Language.LanguageService.Instance["Ok"], true);
        }
    }

    public async Task RemoveQuickAction(TransactionType transactionType)
    {
        var userConfig = userConfigurationService.UserConfiguration;
        var transactionGroups = userConfig.QuickActions;
        var transactionGroupToRemove = TransactionConverter.GetTransactionGroup(transactionType);

        // Removing a group that is not in the list does nothing and skips the save.
        if (!transactionGroups.Contains(transactionGroupToRemove))
        {
            return;
        }

        transactionGroups.Remove(transactionGroupToRemove);
        if (await userConfigurationService.SaveUserConfiguration(userConfig) is null)
        {
            await popupService.DisplayInformationPopup(Language.LanguageService.Instance["Error"], Language.LanguageService.Instance["ApiError_UserConfiguration"], Language.LanguageService.Instance["Ok"], true);
        }
    }

    public bool IsTransactionInUserQuickActions(TransactionType transactionType)
    {
        var transactionGroup = TransactionConverter.GetTransactionGroup(transactionType);
        return QuickActions.Contains(transactionGroup);
    }

    /// <summary>
    /// Uses the same limit of five as AddQuickAction, so the two values have to stay equal.
    /// </summary>
    public bool IsUserQuickActionsFull() => QuickActions.Count() >= 5;
}
