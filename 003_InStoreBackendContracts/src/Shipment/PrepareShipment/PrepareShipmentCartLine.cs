using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Storages;

namespace InStoreBackend.Contracts.Shipment.PrepareShipment;

/// <summary>
/// A shipment line holds a whole storage rather than an item.
/// </summary>
public class PrepareShipmentCartLine : StorageCartLine
{
    public PrepareShipmentCartLine(Guid id, Storage storage) : base(id, storage)
    {
    }
}
