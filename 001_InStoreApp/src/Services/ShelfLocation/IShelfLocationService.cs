/*
 * Declares shelf-location lookups and the edits that link or unlink an item to a shelf or set its
 * main shelf.
 */
using InStoreApp.Models.ShelfLocation;

namespace InStoreApp.Services.ShelfLocation;

public interface IShelfLocationService
{
    Task<List<ShelfLocationModel>?> GetShelfLocationForItemDetails(long itemId);
    Task<List<ShelfLocationModel>?> GetShelfLocation(long itemId);
    Task<List<ShelfLocationModel>?> SearchShelfLocation(string shelfNumber);
    /// <summary>
    /// The three edits return a non-nullable list, unlike the nullable lookups above.
    /// </summary>
    Task<List<ShelfLocationModel>> AddItemShelfLink(long itemId, int shelfId);
    Task<List<ShelfLocationModel>> RemoveItemShelfLink(long itemId, int shelfId);
    Task<List<ShelfLocationModel>> SetMainShelf(long itemId, int shelfId);
}
