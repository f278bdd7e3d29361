/*
 * Request body carrying only the store number for a new count list.
 */
namespace InStoreBackend.Contracts.CountList.Requests;

public class CreateCountListRequest
{
    public int StoreNumber { get; set; }
}
