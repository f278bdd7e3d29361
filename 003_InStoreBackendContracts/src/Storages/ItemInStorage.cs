using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.Storages;

/// <summary>
/// One item held in a storage and how much of it.
/// </summary>
public class ItemInStorage
{
    public ItemInStorage(Item item, ItemQuantity itemQuantity)
    {
        Item = item;
        ItemQuantity = itemQuantity;
    }

    public Item Item { get; set; }

    public ItemQuantity ItemQuantity { get; set; }
}
