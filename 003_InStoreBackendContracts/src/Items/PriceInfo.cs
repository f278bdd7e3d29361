/*
 * Sales price and net cost, each an amount paired with an optional currency code.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.Items;

public class PriceInfo
{
    public decimal SalesPriceAmount { get; set; }
    public string? SalesPriceCurrency { get; set; }
    public decimal NetCostAmount { get; set; }
    public string? NetCostCurrency { get; set; }
}
