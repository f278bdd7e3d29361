namespace InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

/// <summary>
/// A shipment is prepared for one store, named by its number.
/// </summary>
public record CreatePrepareShipmentCart(int StoreNumber);
