namespace InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

/// <summary>
/// Names the storage to drop, as AddStorageToPrepareShipment does, not the cart line.
/// </summary>
public record RemoveStorageFromPrepareShipment(int StorageId);
