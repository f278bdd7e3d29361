/*
 * Declares the asynchronous operations for preparing a shipment by adding and removing storages by
 * int id.
 */
namespace InStoreApp.Services.StorageTransaction.PrepareShipment;

public interface IPrepareShipmentService
{
    Task<bool> CreateNewPrepareShipment();
    Task<bool> AddStorageToPrepareShipment(int storageId);
    Task<bool> DeleteStorageFromPrepareShipment(int storageId);
    /// <summary>
    /// Completion requires the two int counts; the comment is optional.
    /// </summary>
    Task<bool> CompletePrepareShipment(int numberOfBlueConteiners, int numberOfPallets, string? comment = null);
    Task<bool> DeletePrepareShipment(Guid? cartId = null);
    Task<bool> PauseCart();
}
