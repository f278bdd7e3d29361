using InStoreBackend.Contracts.Stores;

namespace InStoreApp.Bottomsheets.ScanStore;

/// <summary>
/// The JSON content of a store's QR code: the tenant to log in to and the store the device works in.
/// </summary>
public class StoreQrCode
{
    public string? TenantId { get; set; }

    public StoreInfo StoreInfo { get; set; } = null!;
}
