/*
 * Copies a backend storage record into an app model. The category is the only field converted,
 * through the StorageCategoryModel constructor.
 */
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Models.Shipment.Storages;

public class StorageModel
{
    public int ExternalIdentifier { get; set; }
    public string? Description { get; set; }
    public int ItemsCount { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// DateTimeOffset keeps the offset carried by the backend value.
    /// </summary>
    public DateTimeOffset LastModifiedDateUtc { get; set; }
    public StorageCategoryModel StorageCategory { get; set; }
    public DateTimeOffset CreatedDate { get; set; }
    /// <summary>
    /// Scalars are copied directly, and the category is wrapped in a new StorageCategoryModel built
    /// from the backend category.
    /// </summary>
    public static StorageModel FromStorage(Storage storage)
    {
        return new StorageModel
        {
            ExternalIdentifier = storage.ExternalIdentifier,
            Description = storage.Description,
            ItemsCount = storage.ItemsCount,
            Quantity = storage.Quantity,
            LastModifiedDateUtc = storage.LastModifiedDateUtc,
            StorageCategory = new(storage.StorageCategory),
            CreatedDate = storage.CreatedDate,
        };
    }
}
