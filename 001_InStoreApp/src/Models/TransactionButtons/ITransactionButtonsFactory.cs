/*
 * Builds a button model for one transaction group, or returns the full set.
 */
namespace InStoreApp.Models.TransactionButtons;

using InStoreBackend.Contracts.Common.Transactions;

public interface ITransactionButtonsFactory
{
    TransactionButtonModel Create(TransactionGroup transactionGroup);

    IEnumerable<TransactionButtonModel> GetAll();
}
