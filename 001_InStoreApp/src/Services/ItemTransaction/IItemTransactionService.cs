/*
 * Adds items to carts, with or without reason and action codes, creates carts for a transaction
 * type or from a goods receival order number, and deletes carts.
 */
namespace InStoreApp.Services.ItemTransaction;

using System.Threading.Tasks;
using InStoreApp.Models;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

public interface IItemTransactionService
{
    Task Add(SimpleItem item);

    Task<bool> CreateCartAndAdd(SimpleItem item, TransactionType transactionType);

    /// <summary>
    /// Beyond the item and transaction, reasonCodeId and quantity must be passed; the action code
    /// and in-stock quantity default to null.
    /// </summary>
    Task AddItemWithReasonCodes(SimpleItem item, int? reasonCodeId, decimal quantity, TransactionType currentTransaction, int? actionCodeId = null, decimal? inStockQuantity = null);

    /// <summary>
    /// Unlike the add call, this takes ReasonCode objects and an ItemQuantity instead of ids and a
    /// decimal.
    /// </summary>
    Task EditReasonCode(SimpleItem item, ReasonCode reasonCode, ItemQuantity quantity, TransactionType currentTransaction, ReasonCode? actionCode = null);

    Task<bool> FetchGoodsReceivalOrderAndCreateCart(int orderNumber);

    Task<bool> DeleteCartAndNavigateBack(TransactionType transactionType);
}
