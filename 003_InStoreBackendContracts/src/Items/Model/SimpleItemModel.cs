/*
 * Lightweight item view used for listing model variants. The constructor sets the identifier, size
 * and colour. Size is declared non-nullable, with a null! initializer that the constructor
 * overwrites, while Color stays nullable.
 */
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.Items.Model;

public class SimpleItemModel
{
    public SimpleItemModel(ItemIdentifier itemIdentifier, string size, string color)
    {
        ItemIdentifier = itemIdentifier;
        Size = size;
        Color = color;
    }
    public long Id { get; set; }
    public ItemIdentifier ItemIdentifier { get; set; }
    public string Size { get; set; } = null!;
    public string? Color { get; set; }
}
