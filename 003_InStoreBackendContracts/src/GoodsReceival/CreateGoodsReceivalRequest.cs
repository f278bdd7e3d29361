/*
 * Request body carrying only the store number for a new goods receival.
 */
namespace InStoreBackend.Contracts.GoodsReceival;

public class CreateGoodsReceivalRequest
{
    public int StoreNumber { get; set; }
}
