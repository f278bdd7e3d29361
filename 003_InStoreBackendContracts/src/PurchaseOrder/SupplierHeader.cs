namespace InStoreBackend.Contracts.PurchaseOrder;

/// <summary>
/// A supplier an order can be placed with. Number is what CreatePurchaseOrderRequest.SupplierNumber
/// takes.
/// </summary>
public class SupplierHeader
{
    public SupplierHeader(string number, string name)
    {
        Number = number;
        Name = name;
    }

    public string Number { get; set; }

    public string Name { get; set; }
}
