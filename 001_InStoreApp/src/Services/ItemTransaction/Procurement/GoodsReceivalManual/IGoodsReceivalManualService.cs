/*
 * Declares the asynchronous operations for a manually entered goods receival: creating it, adding
 * items with a quantity, updating or deleting lines, completing, pausing or deleting it and
 * refreshing line prices.
 */
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;

public interface IGoodsReceivalManualService
{
    Task<bool> CreateNewGoodsReceival();
    Task<bool> AddItemToGoodsReceival(SimpleItem item, decimal quantity);
    /// <summary>
    /// unitOfMeasure is nullable but has no default, so callers must pass it explicitly, possibly
    /// as null.
    /// </summary>
    Task<bool> UpdateCartLineInGoodsReceival(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromGoodsReceival(Guid cartLineId);
    Task<bool> CompleteGoodsReceival(string? comment = null);
    Task<bool> DeleteGoodsReceival(Guid? cartId = null);
    Task<bool> UpdateCartLinePrices();
    Task<bool> PauseCart();
}
