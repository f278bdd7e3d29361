/*
 * Copies a backend shelf location into an app model and formats it for display. For example, type
 * "Rack", number "12" and area "B" give "Rack 12, B", while a blank area gives "Rack 12". A null
 * type or number shows as empty text inside the string.
 */
namespace InStoreApp.Models.ShelfLocation;

public class ShelfLocationModel
{
    public int ShelfId { get; set; }
    public string? ShelfType { get; set; }
    public string? ShelfNumber { get; set; }
    public string? ShelfArea { get; set; }
    public bool IsMain { get; set; }

    /// <summary>
    /// A one-to-one copy of the backend fields; no formatting happens until ShelfDisplayText is
    /// read.
    /// </summary>
    public static ShelfLocationModel FromBackendShelfLocation(InStoreBackend.Contracts.ShelfLocations.ShelfLocation shelfLocation)
    {
        return new ShelfLocationModel
        {
            ShelfId = shelfLocation.ShelfId,
            ShelfType = shelfLocation.ShelfType,
            ShelfNumber = shelfLocation.ShelfNumber,
            ShelfArea = shelfLocation.ShelfArea,
            IsMain = shelfLocation.IsMain,
        };
    }

    /// <summary>
    /// Gets formatted display text for shelf location.
    /// </summary>
    public string ShelfDisplayText => string.IsNullOrWhiteSpace(ShelfArea)
        ? $"{ShelfType} {ShelfNumber}"
        : $"{ShelfType} {ShelfNumber}, {ShelfArea}";
}
