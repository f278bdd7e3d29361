/*
 * Init-only record grouping a store number, cashier number and PIN, all three required.
 */
namespace InStoreApp.Models.Authentication;

public record CashierCredentials
{
    public required int StoreNumber { get; init; }
    public required string CashierNumber { get; init; }
    public required string Pin { get; init; }
}
