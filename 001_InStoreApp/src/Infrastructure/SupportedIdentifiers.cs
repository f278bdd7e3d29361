/*
 * String names for the four item identifier kinds: GTIN, SKU, item number and sales code.
 */
namespace InStoreApp.Infrastructure;

public static class SupportedIdentifiers
{
    public const string GTIN = "GTIN";
    public const string SKU = "SKU";
    public const string ItemNumber = "ItemNumber";
    public const string SalesCode = "SalesCode";
}
