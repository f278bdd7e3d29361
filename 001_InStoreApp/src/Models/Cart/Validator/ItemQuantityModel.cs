/*
 * Data carrying a quantity with optional unit of measure, transaction type and stock quantity
 * value.
 */
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Models.Cart.Validator;

public class ItemQuantityModel
{
    public decimal Quantity { get; set; }

    public UnitOfMeasure? UnitOfMeasure { get; set; }
    public TransactionType? TransactionType { get; set; }
    public decimal? StockQuantityValue { get; set; }
}
