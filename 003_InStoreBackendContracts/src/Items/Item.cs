/*
 * Describes a sellable item. Only ItemIdentifier is required, through the constructor. The other
 * attributes are nullable and stay null when unknown. Id is 0 until it is assigned.
 */
using InStoreBackend.Contracts.Common;
using System.Text.Json.Serialization;

namespace InStoreBackend.Contracts.Items;

public class Item
{
    public Item(ItemIdentifier itemIdentifier)
    {
        ItemIdentifier = itemIdentifier;
    }
    public long Id { get; set; }
    public ItemIdentifier ItemIdentifier { get; set; }
    public string? Name { get; set; }
    public string? ModelNumber { get; set; }
    public string? Color { get; set; }
    public string? Size { get; set; }
    public string? Brand { get; set; }
    public bool? CanBeSold { get; set; }
    public string? MainPhotoUrl { get; set; }
    public UnitOfMeasure? UnitOfMeasure{ get; set; }
    public decimal? BaseIngredientQuantity { get; set; }
}
