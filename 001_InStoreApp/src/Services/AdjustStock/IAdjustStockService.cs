/*
 * Declares the steps of a stock adjustment: start one, add or remove scanned items, set a reason
 * code, then complete or delete it.
 */
using System.Threading.Tasks;
using InStoreApp.Models;

namespace InStoreApp.Services.AdjustStock;

public interface IAdjustStockService
{
    Task<bool> NewStockAdjustment();
    /// <summary>
    /// Without an explicit quantityDiff, each call adds one unit.
    /// </summary>
    Task<bool> AddItemToStockAdjustment(string scanCode, decimal quantityDiff = 1);
    Task<bool> DeleteItemFromStockAdjustment(string scanCode);
    Task<bool> CompleteStockAdjustment();
    Task<bool> DeleteStockAdjustment();
    Task<bool> SetReasonCode(ReasonCode reasonCode);
    Task<bool> CreateCartAddItems(string ean);
}
