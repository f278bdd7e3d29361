/*
 * Holds the four codes an item may be looked up by. Any of them may be null.
 */
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.Items;

public class ItemIdentifier
{
    public string? Sku { get; set; }
    public string? Gtin { get; set; }
    public string? ItemNumber { get; set; }
    public string? SalesCode { get; set; }

    /// <summary>
    /// Labels all four codes, and nulls print as nothing, e.g. "Sku: 12, Gtin: , ItemNumber: ,
    /// SalesCode: ".
    /// </summary>
    public override string ToString()
    {
        return $"Sku: {Sku}, Gtin: {Gtin}, ItemNumber: {ItemNumber}, SalesCode: {SalesCode}";
    }
}
