/*
 * Splits backend price info into a sales price and a net-cost price, each with an amount and
 * currency.
 */
namespace InStoreApp.Models.Price;

public class ItemPrice
{
    public PriceInfo SalesPrice { get; set; }
    public PriceInfo NetCost { get; set; }

    public static ItemPrice Convert(InStoreBackend.Contracts.Items.PriceInfo priceInfo)
    {
        // A null priceInfo still gives both objects, with amount 0 and an empty currency, so
        // SalesPrice and NetCost are never null.
        return new ItemPrice
        {
            SalesPrice = new PriceInfo
            {
                Amount = priceInfo?.SalesPriceAmount ?? 0,
                Currency = priceInfo?.SalesPriceCurrency ?? string.Empty,
            },

            NetCost = new PriceInfo
            {
                Amount = priceInfo?.NetCostAmount ?? 0,
                Currency = priceInfo?.NetCostCurrency ?? string.Empty,
            },
        };
    }
}
