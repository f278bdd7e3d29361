using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.CountList;

/// <summary>
/// Same shape as the goods receival add request, but for count lists.
/// </summary>
public class AddItemToCountListRequest
{
    public AddItemToCountListRequest(string gtin, ItemQuantity quantity)
    {
        Gtin = gtin;
        Quantity = quantity;
    }

    public string Gtin { get; set; }
    public ItemQuantity Quantity { get; set; }
}
