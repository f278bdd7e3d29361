using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.CountGroup;

public class AddItemToCountGroupRequest
{
    /// <summary>
    /// IsCounted is nullable, so a caller may leave the counted state unset.
    /// </summary>
    public AddItemToCountGroupRequest(string gtin, ItemQuantity quantity, bool? isCounted)
    {
        Gtin = gtin;
        Quantity = quantity;
        IsCounted = isCounted;
    }

    public string Gtin { get; set; }
    public ItemQuantity Quantity { get; set; }
    public bool? IsCounted { get; set; }
}
