/*
 * Cart line that points at a storage instead of an item.
 */
using System;
using InStoreBackend.Contracts.Storages;

namespace InStoreBackend.Contracts.Cart
{
    public class StorageCartLine : BaseCartLine
    {
        public StorageCartLine(Guid id, Storage storage) : base(id)
        {
            Storage = storage;
        }

        public Storage Storage { get;set; }
    }
}
