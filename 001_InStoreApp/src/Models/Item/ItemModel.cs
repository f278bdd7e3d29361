/*
 * Converts backend items to the app's item model and back to SimpleItem. Null text fields become
 * empty strings, and a null CanBeSold counts as sellable. PriceInfo is not set by the factory. The
 * conversion back carries only id, identifier, name, unit of measure and base ingredient quantity.
 */
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Item;

public class ItemModel
{
    public long Id { get; set; }
    public ItemIdentifier ItemIdentifier { get; set; }

    public string Name { get; set; }
    /// <summary>
    /// The fields with private setters are set only through FromBackendItem.
    /// </summary>
    public string ModelNumber { get; private set; }
    public string Brand { get; private set; }
    public string Color { get; private set; }
    public string Size { get; private set; }
    public bool CanBeSold { get; private set; }
    public string? MainImage { get; set; }
    public decimal? BaseIngredientQuantity { get; set; }
    public Price.ItemPrice? PriceInfo { get; set; }
    public UnitOfMeasure? UnitOfMeasure { get; set; }

    public static ItemModel FromBackendItem(InStoreBackend.Contracts.Items.Item item)
    {
        return new ItemModel
        {
            Id = item.Id,
            ItemIdentifier = item.ItemIdentifier,
            Name = item.Name ?? string.Empty,
            ModelNumber = item.ModelNumber ?? string.Empty,
            Brand = item.Brand ?? string.Empty,
            Color = item.Color ?? string.Empty,
            Size = item.Size ?? string.Empty,
            CanBeSold = item.CanBeSold ?? true,
            MainImage = item.MainPhotoUrl,
            UnitOfMeasure = item.UnitOfMeasure,
            BaseIngredientQuantity = item.BaseIngredientQuantity,
        };
    }

    /// <summary>
    /// Price, image and descriptive fields are dropped; only identity, name, unit and base
    /// ingredient quantity are carried over.
    /// </summary>
    public static SimpleItem ToSimpleItem(ItemModel itemModel)
    {
        var simpleItem = new SimpleItem(itemModel.ItemIdentifier)
        {
            Id = itemModel.Id,
            Name = itemModel.Name,
        };
        simpleItem.UnitOfMeasure = itemModel.UnitOfMeasure;
        simpleItem.BaseIngredientQuantity = itemModel.BaseIngredientQuantity;

        return simpleItem;
    }
}
