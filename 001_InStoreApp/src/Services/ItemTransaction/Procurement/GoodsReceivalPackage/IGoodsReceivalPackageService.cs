/*
 * Declares the asynchronous operations for receiving goods by package. Packages are listed as
 * GoodsReceivalHeader values, and one of them is used to create the cart. Lines are then added,
 * updated or deleted, and the cart can be completed, paused, deleted, checked or reset.
 */
using InStoreApp.Models.Procurement;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;

public interface IGoodsReceivalPackageService
{
    Task<List<GoodsReceivalHeader>> GetGoodsReceivalPackages();
    Task<bool> CreateNewGoodsReceivalPackage(GoodsReceivalHeader package);
    Task<bool> AddItemToGoodsReceivalPackage(SimpleItem item, decimal quantity);
    Task<bool> UpdateCartLineInGoodsReceivalPackage(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromGoodsReceivalPackage(Guid cartLineId);
    Task<bool> CompleteGoodsReceivalPackage(string? comment = null);
    /// <summary>
    /// Takes no parameters, so no cart id can be passed.
    /// </summary>
    Task<bool> DeleteGoodsReceivalPackage();
    Task<bool> PauseGoodsReceivalPackageCart();
    Task<bool> CheckAllGoodsReceivalPackageCart();
    Task<bool> ResetCountGoodsReceivalPackageCart();
}
