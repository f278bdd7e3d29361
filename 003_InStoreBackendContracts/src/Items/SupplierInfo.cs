/*
 * Supplier contact and lead-time details. IsMainSupplier marks the primary supplier among several.
 */
namespace InStoreBackend.Contracts.Items;

public class SupplierInfo
{
    public string? SupplierName { get; set; }
    public string? SupplierNumber { get; set; }
    public int? LeadTime { get; set; }
    public string? Address { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Email { get; set; }
    public bool IsMainSupplier { get; set; }
}
