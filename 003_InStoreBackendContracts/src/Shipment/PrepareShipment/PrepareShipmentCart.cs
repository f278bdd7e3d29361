/*
 * Shipment cart for one store whose lines are storages, added and removed by storage Id rather
 * than by cart line.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.Shipment.PrepareShipment;

public class PrepareShipmentCart : BaseCart<PrepareShipmentCartLine>
{
    /// <summary>
    /// The transaction type is always PrepareShipment.
    /// </summary>
    public PrepareShipmentCart(Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(TransactionType.PrepareShipment, id, storeNumber, owner, rowVersion)
    {
    }
}
