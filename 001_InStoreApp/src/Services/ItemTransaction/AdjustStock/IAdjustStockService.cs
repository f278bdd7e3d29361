/*
 * Declares the asynchronous operations for a stock-adjustment cart: starting one, adding items,
 * updating or deleting lines by their Guid, completing or deleting the cart and refreshing line
 * prices, each returning Task<bool>.
 */
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.AdjustStock;

public interface IAdjustStockService
{
    Task<bool> NewStockAdjustment();
    Task<bool> AddItemToStockAdjustment(SimpleItem item, int reasonCodeId, decimal newQuantity);
    Task<bool> UpdateCartLineInStockAdjustment(Guid cartLineId, int reasonCodeId, decimal newQuantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromStockAdjustment(Guid cartLineId);
    Task<bool> CompleteStockAdjustment(string? commment = null);
    /// <summary>
    /// cartId defaults to null, so callers may omit it.
    /// </summary>
    Task<bool> DeleteStockAdjustment(Guid? cartId = null);
    Task<bool> UpdateCartLinePrices();
}
