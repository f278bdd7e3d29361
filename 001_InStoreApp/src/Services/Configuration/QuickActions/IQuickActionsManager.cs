/*
 * Manages a user's quick actions: exposes them as transaction groups, adds or removes them by
 * transaction type, and checks whether a type is included and whether the list is full.
 */
namespace InStoreApp.Services.Configuration.QuickActions;

using InStoreBackend.Contracts.Common.Transactions;

public interface IQuickActionsManager
{
    IEnumerable<TransactionGroup> QuickActions { get; }

    Task AddQuickAction(TransactionType transactionType);

    Task RemoveQuickAction(TransactionType transactionType);

    bool IsTransactionInUserQuickActions(TransactionType transactionType);

    bool IsUserQuickActionsFull();
}
