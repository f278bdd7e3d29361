namespace InStoreBackend.Contracts.CountList;

/// <summary>
/// The item to drop is found by its Gtin only.
/// </summary>
public class RemoveItemFromCountListRequest
{
    public RemoveItemFromCountListRequest(string gtin) => Gtin = gtin;
    public string Gtin { get; set; }
}
