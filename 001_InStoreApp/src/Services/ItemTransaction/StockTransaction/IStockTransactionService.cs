/*
 * Declares the asynchronous operations for a stock-transaction cart whose kind is fixed by the
 * TransactionType passed at creation. Lines carry a reason code and an action code.
 */
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.StockTransaction;

public interface IStockTransactionService
{
    Task<bool> NewStockTransaction(TransactionType transactionType);
    /// <summary>
    /// Both the reason code and the action code are required ints.
    /// </summary>
    Task<bool> AddItemToStockTransaction(SimpleItem item, int reasoncode, int actioncode, decimal quantity);
    Task<bool> UpdateCartLineInStockTransaction(Guid cartLineId, int reasoncode, int actioncode, decimal quantity, UnitOfMeasure? unitOfMeasure);
    /// <summary>
    /// Deletes by long itemId, not by a cart-line Guid as the update does.
    /// </summary>
    Task<bool> DeleteItemFromStockTransaction(long itemId);
    Task<bool> CompleteStockTransaction(string? comment = null);
    Task<bool> DeleteStockTransaction(Guid? cartId = null);
    Task<bool> UpdateCartLinePrices();
}
