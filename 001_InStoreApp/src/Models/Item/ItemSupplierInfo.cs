/*
 * Supplier details for an item, copied field by field from the backend SupplierInfo contract by a
 * static factory.
 */
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Item;

public class ItemSupplierInfo
{
    public string SupplierName { get; set; }

    public int? LeadTime { get; set; }

    public string Address { get; set; }

    public string PhoneNumber { get; set; }
    public string Email { get; set; }

    /// <summary>
    /// LeadTime stays nullable, so a missing lead time is kept as null rather than becoming zero.
    /// </summary>
    public static ItemSupplierInfo FromBackendSupplier(SupplierInfo supplierInfo)
    {
        return new ItemSupplierInfo
        {
            SupplierName = supplierInfo.SupplierName,
            LeadTime = supplierInfo.LeadTime,
            Address = supplierInfo.Address,
            PhoneNumber = supplierInfo.PhoneNumber,
            Email = supplierInfo.Email
        };
    }
}
