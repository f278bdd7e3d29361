/*
 * Holds summary data for a goods-receival order as plain settable properties.
 */
using System;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreBackend.Contracts.GoodsReceival.Orders;

public class OrderHeader
{
    /// <summary>
    /// Only Id, item count and status are set here; status defaults to New, and the other
    /// properties start null.
    /// </summary>
    public OrderHeader(int id, int numberOfItems, GoodsReceivalStatus status = GoodsReceivalStatus.New)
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
