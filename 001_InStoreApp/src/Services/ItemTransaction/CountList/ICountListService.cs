/*
 * Declares the asynchronous operations for a count-list cart: creating one, adding, updating and
 * deleting lines, completing, pausing or deleting it, refreshing line prices and reading per-shelf
 * quantities for an item.
 */
using InStoreApp.Models.Stocktaking;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.CountList;

public interface ICountListService
{
    Task<bool> NewCountList();
    /// <summary>
    /// Unlike the count-group add, there is no counted flag; shelf quantities and available stock
    /// are optional and default to null.
    /// </summary>
    Task<bool> AddItemToCountList(
        SimpleItem item,
        decimal quantity,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null,
        decimal? availableStock = null);
    Task<bool> UpdateCartLineInCountList(
        Guid cartLineId, 
        decimal quantity,
        UnitOfMeasure? unitOfMeasure,
        List<QuantityPerShelfLocation>? quantityPerShelfLocation = null);
    Task<bool> DeleteItemFromCountList(Guid cartLineId);
    /// <summary>
    /// cartId is optional and defaults to null.
    /// </summary>
    Task<bool> DeleteCountList(Guid? cartId = null);
    Task<List<QuantityPerShelf>> GetQuantityPerShelf(long itemId);
    Task<bool> CompleteCountList(string? comment = null);
    Task<bool> UpdateCartLinePrices();
    Task<bool> PauseCart();
}
