/*
 * Declares the asynchronous operations for counting a count group. Callers list the
 * CountGroupHeader entries, start counting on one, then add, update or remove lines keyed by a
 * cart-line Guid. The same interface pauses, cancels, confirms, zeroes the remaining stock or
 * resets the count.
 */
using InStoreApp.Models.Stocktaking;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.CountGroup;

public interface ICountGroupService
{
    Task<IEnumerable<CountGroupHeader>> GetCountGroups();
    Task<bool> StartCounting(CountGroupHeader countGroupHeader);
    Task<bool> PauseCountCroupCart();
    Task<bool> CancelCountGroupCart();
    Task<bool> ConfirmCountGroupCart(string? comment = null);
    /// <summary>
    /// Only item and quantity are required here; the per-shelf quantities, the counted flag and the
    /// available stock default to null, false and null.
    /// </summary>
    Task<bool> AddItemToCountGroupCart(
        SimpleItem item,
        decimal quantity,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null,
        bool counted = false,
        decimal? availableStock = null);
    Task<bool> UpdateCartLineInCountGroupCart(
        Guid cartLineId,
        decimal quantity,
        UnitOfMeasure? unitOfMeasure,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null,
        bool counted = false);
    Task<bool> RemoveItemFromCountGroupCart(Guid cartLineId);
    /// <summary>
    /// Per-shelf quantities are looked up by the item's long id, not by a cart-line Guid.
    /// </summary>
    Task<List<QuantityPerShelf>> GetQuantityPerShelf(long itemId);
    Task<bool> SetRemainingToZero();
    Task<bool> ResetCountGroup();
}
