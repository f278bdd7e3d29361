/*
 * Minimal item view with only identifier, name and unit data. Id defaults to 0 until set.
 */
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.Items;

public class SimpleItem
{
    public SimpleItem(ItemIdentifier itemIdentifier)
    {
        ItemIdentifier = itemIdentifier;
    }
    public long Id { get; set; }
    public ItemIdentifier ItemIdentifier { get; set; }
    public string? Name { get; set; }
    public UnitOfMeasure? UnitOfMeasure { get; set; }
    public decimal? BaseIngredientQuantity { get; set; }
}
