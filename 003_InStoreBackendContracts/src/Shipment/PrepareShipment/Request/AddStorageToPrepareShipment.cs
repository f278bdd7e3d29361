namespace InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

/// <summary>
/// StorageId is the storage's external identifier.
/// </summary>
public record AddStorageToPrepareShipment(int StorageId);
