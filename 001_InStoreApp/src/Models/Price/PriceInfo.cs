/*
 * A decimal amount together with the currency string it is stated in.
 */
namespace InStoreApp.Models.Price;

public class PriceInfo
{
    public decimal Amount { get; set; }
    public string Currency { get; set; }
}
