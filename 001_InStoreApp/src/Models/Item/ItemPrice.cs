/*
 * Converts a backend price record into the app's item price, split into sales-price and net-cost
 * PriceInfo values of amount and currency.
 */
using InStoreApp.Models.Price;

namespace InStoreApp.Models.Item
{
    public class ItemPrice
    {
        /// <summary>
        /// The item's sales price.
        /// </summary>
        public PriceInfo SalesPrice { get; set; }

        /// <summary>
        /// The item's net cost.
        /// </summary>
        public PriceInfo NetCost { get; set; }

        /// <summary>
        /// A null priceInfo, or a null field in it, falls back to amount 0 and an empty currency,
        /// so both PriceInfo objects are always created.
        /// </summary>
        public static ItemPrice Convert(InStoreBackend.Contracts.Items.PriceInfo priceInfo)
        {
            return new ItemPrice
            {
                SalesPrice = new PriceInfo
                {
                    Amount = priceInfo?.SalesPriceAmount ?? 0,
                    Currency = priceInfo?.SalesPriceCurrency ?? string.Empty
                },
                NetCost = new PriceInfo
                {
                    Amount = priceInfo?.NetCostAmount ?? 0,
                    Currency = priceInfo?.NetCostCurrency ?? string.Empty
                }
            };
        }
    }
}
