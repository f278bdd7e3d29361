/*
 * Holds only the store number used to create a goods receival.
 */
namespace InStoreBackend.Contracts.GoodsReceival.Requests;

public class CreateGoodsReceivalRequest
{
    public int StoreNumber { get; set; }
}
