/*
 * Builds an app cart line for a count list, with per-shelf quantities, a main shelf location,
 * prices and an optional available stock figure.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreApp.Models.ShelfLocation;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Models.Stocktaking.CountList;

public class CountListCartLineModel : ItemCartLineModel
{
    public List<QuantityPerShelfLocation> ShelfLocationsQty { get; set; } = new();

    public ShelfLocationModel MainShelfLocation { get; set; }

    /// <summary>
    /// This is nullable, so a line can have no available stock value. It is copied directly from
    /// the backend line.
    /// </summary>
    public decimal? AvailableStock { get; set; }

    public static CountListCartLineModel FromBackendCartLine(InStoreBackend.Contracts.CountList.CountListCartLine line,
        InStoreBackend.Contracts.CountList.CountListCart cart)
    {
        // The first shelf flagged IsMain is chosen, otherwise the first listed shelf. With shelves
        // X and Y where only Y is main, Y is chosen. With no shelves, MainShelfLocation is null.
        InStoreBackend.Contracts.ShelfLocations.ShelfLocation shelfLocation = line.QuantityPerShelves.FirstOrDefault(x => x.Shelf.IsMain)
            ?.Shelf;
        if (shelfLocation is null && line.QuantityPerShelves.Any())
        {
            shelfLocation = line.QuantityPerShelves.First().Shelf;
        }

        return new CountListCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            MainShelfLocation = shelfLocation is not null ? ShelfLocationModel.FromBackendShelfLocation(shelfLocation) : null,
            ShelfLocationsQty = line.QuantityPerShelves
                .Select(qty => QuantityPerShelfLocation.FromBackend(qty, cart.TransactionType))
                .ToList(),
            Price = line.Price,
            PromotionPrice = line.PromotionPrice,
            AvailableStock = line.AvailableStock,
        };
    }
}
