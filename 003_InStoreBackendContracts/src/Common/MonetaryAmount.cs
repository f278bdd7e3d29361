/*
 * A decimal amount paired with its currency code.
 */
namespace InStoreBackend.Contracts.Common
{
    public class MonetaryAmount
    {
        public decimal Amount { get; set; }

        public CurrencyCode CurrencyCode { get; set; }
    }
}
