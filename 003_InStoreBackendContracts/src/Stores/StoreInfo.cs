/*
 * Describes one store: its numbers, names, active flag and optional store-type flags.
 */
namespace InStoreBackend.Contracts.Stores;

public class StoreInfo
{
    public int Id { get; set; }
    public int StoreNo { get; set; }
    public int? LocalStoreNo { get; set; }
    public string? ExternalNumber { get; set; }
    public string? Name { get; set; }
    public string? ExternalName { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// IsWebShop and IsCentralWarehouse are nullable, so an unknown value stays distinct from
    /// false.
    /// </summary>
    public bool? IsWebShop { get; set; }
    public bool? IsCentralWarehouse { get; set; }
    public string? GlobalLocationNumber { get; set; }
}
