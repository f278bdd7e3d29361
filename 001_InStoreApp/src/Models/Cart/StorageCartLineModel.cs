/*
 * Cart line referring to a storage by numeric id and model.
 */
using InStoreApp.Models.Shipment.Storages;

namespace InStoreApp.Models.Cart;

public class StorageCartLineModel : CartLineModel
{
    public int StorageId { get; set; }

    public StorageModel Storage { get; set; }
}
