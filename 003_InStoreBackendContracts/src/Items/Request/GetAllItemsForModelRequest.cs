/*
 * Query for items sharing a model number. Color and Size optionally narrow the result.
 */
namespace InStoreBackend.Contracts.Items.Request;

public class GetAllItemsForModelRequest
{
    public GetAllItemsForModelRequest(string modelNumber) 
    {
        ModelNumber = modelNumber;
    }
    public string ModelNumber { get; set; } = null!;
    public string? Color { get; set; } 
    public string? Size { get; set; }
}
