using System;

namespace InStoreBackend.Contracts.Storages;

public class Storage
{
    /// <summary>
    /// Internal identifier of the storage.
    /// </summary>
    public int Identifier { get; set; }

    /// <summary>
    /// The number shown to users and used to look the storage up, add it to or remove it from a
    /// shipment.
    /// </summary>
    public int ExternalIdentifier { get; set; }

    public string? Description { get; set; }

    public int ItemsCount { get; set; }

    public decimal Quantity { get; set; }

    public StorageCategory StorageCategory { get; set; }

    public DateTimeOffset CreatedDate { get; set; }

    public DateTimeOffset LastModifiedDateUtc { get; set; }
}
