/*
 * Shared header model for goods receivals. It can be built from either an order header or a
 * package header, and both factories copy the same fields, so the two kinds look alike to the rest
 * of the app. Id and item count go through the constructor; the other fields are set in the object
 * initializer.
 */
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using InStoreBackend.Contracts.GoodsReceival.Packages;

namespace InStoreApp.Models.Procurement;

public class GoodsReceivalHeader
{
    /// <summary>
    /// Takes the two values that both factories always supply; every other property can be left
    /// unset.
    /// </summary>
    public GoodsReceivalHeader(int id, int numberOfItems)
    {
        Id = id;
        NumberOfItems = numberOfItems;
    }

    public int Id { get; set; }
    public string? SupplierName { get; set; }
    public string? Picker { get; set; }
    public GoodsReceivalStatus Status { get; set; }
    public int NumberOfItems { get; set; }
    public Guid? CartId { get; set; }
    /// <summary>
    /// Filled from the backend DeliveryDate; null when the backend gives no date.
    /// </summary>
    public DateTime? Delivery { get; set; }

    public static GoodsReceivalHeader FromBackendOrderHeader(OrderHeader header)
    {
        return new GoodsReceivalHeader(header.Id, header.NumberOfItems)
        {
            SupplierName = header.SupplierName,
            Picker = header.Picker,
            Status = header.Status,
            CartId = header.CartId,
            Delivery = header.DeliveryDate
        };
    }

    /// <summary>
    /// Copies exactly the same fields as FromBackendOrderHeader. Change both together so headers
    /// from orders and packages stay consistent.
    /// </summary>
    public static GoodsReceivalHeader FromBackendPackageHeader(PackageHeader header)
    {
        return new GoodsReceivalHeader(header.Id, header.NumberOfItems)
        {
            SupplierName = header.SupplierName,
            Picker = header.Picker,
            Status = header.Status,
            CartId = header.CartId,
            Delivery = header.DeliveryDate
        };
    }
}
