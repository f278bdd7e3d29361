/*
 * Declares the asynchronous operations for receiving goods against an order. The available orders
 * are listed as GoodsReceivalHeader values, and one of them is used to create the cart. Lines are
 * then added, updated or deleted, and the cart can be completed, paused, deleted, checked or
 * reset.
 */
using InStoreApp.Models.Procurement;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;

public interface IGoodsReceivalOrderService
{
    Task<List<GoodsReceivalHeader>> GetGoodsReceivalOrders();
    Task<bool> CreateNewGoodsReceivalOrder(GoodsReceivalHeader order);
    Task<bool> AddItemToGoodsReceivalOrder(SimpleItem item, decimal quantity);
    Task<bool> UpdateCartLineInGoodsReceivalOrder(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromGoodsReceivalOrder(Guid cartLineId);
    Task<bool> CompleteGoodsReceivalOrder(string? comment = null);
    /// <summary>
    /// Takes no cart id, unlike the delete methods that accept an optional Guid.
    /// </summary>
    Task<bool> DeleteGoodsReceivalOrder();
    Task<bool> PauseGoodsReceivalOrderCart();
    Task<bool> CheckAllGoodsReceivalOrderCart();
    Task<bool> ResetCountGoodsReceivalOrderCart();
    /// <summary>
    /// Looks up an order by its int number; the result is nullable.
    /// </summary>
    Task<GoodsReceivalHeader?> GetRequiredGoodsReceivalOrder(int orderNumber);
}
