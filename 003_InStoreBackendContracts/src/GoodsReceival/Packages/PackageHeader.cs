/*
 * Summary record for one package: the constructor sets id, item count and status (New by default),
 * while supplier, picker, cart id and delivery date start null.
 */
using System;

namespace InStoreBackend.Contracts.GoodsReceival.Packages;

public class PackageHeader
{
    public PackageHeader(int id, int numberOfItems, GoodsReceivalStatus status = GoodsReceivalStatus.New)
    {
        Id = id;
        Status = status;
        NumberOfItems = numberOfItems;
    }

    public int Id { get; set; }
    public string SupplierName { get; set; }
    public GoodsReceivalStatus Status { get; set; }
    public string Picker { get; set; }
    public int NumberOfItems { get; set; }
    public Guid? CartId { get; set; }
    public DateTime? DeliveryDate { get; set; }
}
