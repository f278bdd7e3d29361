/*
 * Names the goods receival line to remove by its GTIN string.
 */
namespace InStoreBackend.Contracts.GoodsReceival.Requests;

public class RemoveItemFromGoodsReceivalRequest
{
    public RemoveItemFromGoodsReceivalRequest(string gtin) => Gtin = gtin;
    public string Gtin { get; set; }
}
