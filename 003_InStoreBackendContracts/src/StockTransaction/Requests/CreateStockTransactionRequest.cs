using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.StockTransaction.Requests;

/// <summary>
/// The transaction type picks which kind of stock transaction the new cart is.
/// </summary>
public record CreateStockTransactionRequest(int StoreNumber, TransactionType TransactionType);
