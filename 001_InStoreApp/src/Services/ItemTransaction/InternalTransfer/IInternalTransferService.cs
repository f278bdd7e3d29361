/*
 * Declares the asynchronous operations for an internal-transfer cart, which is created for a
 * destination store number. Lines are then added, updated or deleted, and the cart is completed,
 * deleted, repriced or checked for resume.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.ItemTransaction.InternalTransfer;

public interface IInternalTransferService
{
    Task<bool> NewInternalTransfer(int destinationStoreNumber);
    /// <summary>
    /// The reason code is a nullable int here, so a line can be added without one.
    /// </summary>
    Task<bool> AddItemToInternalTransfer(SimpleItem item, int? reasonCode, decimal quantity);
    Task<bool> UpdateCartLineInInternalTransfer(Guid cartLineId, int? reasonCode, decimal quantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromInternalTransfer(Guid cartLineId);
    Task<bool> CompleteInternalTransfer(string? comment = null);
    Task<bool> DeleteInternalTransfer(Guid? cartId = null);
    Task<bool> UpdateCartLinePrices();
    /// <summary>
    /// Returns a CartResumeStates value rather than a bool.
    /// </summary>
    Task<CartResumeStates> CheckResume();
}
