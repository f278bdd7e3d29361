/*
 * Builds an app cart line for a count group. It holds per-shelf quantities, counted and external
 * flags, stock on hand, and a main shelf location chosen from the backend shelves.
 */
using System.Collections.Generic;
using System.Linq;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreApp.Models.ShelfLocation;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Models.Stocktaking.CountGroup;

public class CountGroupCartLineModel : ItemCartLineModel
{
    public List<QuantityPerShelfLocation> ShelfLocationsQty { get; set; } = new();

    public bool IsCounted { get; set; }

    public bool IsExternal { get; set; }

    public decimal InStock { get; set; }

    public ShelfLocationModel MainShelfLocation { get; set; }

    public static CountGroupCartLineModel FromBackendCartLine(InStoreBackend.Contracts.CountGroup.CountGroupCartLine line,
        InStoreBackend.Contracts.CountGroup.CountGroupCart cart)
    {
        // The main shelf is the first shelf flagged IsMain. If no shelf is flagged, the first
        // listed shelf is used, and a line with no shelves gets a null MainShelfLocation.
        InStoreBackend.Contracts.ShelfLocations.ShelfLocation shelfLocation = line.QuantityPerShelves.FirstOrDefault(x => x.Shelf.IsMain)
            ?.Shelf;
        if (shelfLocation is null && line.QuantityPerShelves.Any())
        {
            shelfLocation = line.QuantityPerShelves.First().Shelf;
        }

        // Each per-shelf quantity is converted with the cart's transaction type, the same type
        // used for the line's own Quantity.
        return new CountGroupCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            IsCounted = line.IsCounted,
            IsExternal = line.IsExternal,
            InStock = line.InStock,
            MainShelfLocation = shelfLocation is not null ? ShelfLocationModel.FromBackendShelfLocation(shelfLocation) : null,
            ShelfLocationsQty = line.QuantityPerShelves
                .Select(qty => QuantityPerShelfLocation.FromBackend(qty, cart.TransactionType))
                .ToList(),
        };
    }
}
