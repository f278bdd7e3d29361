namespace InStoreBackend.Contracts.Stores;

/// <summary>
/// Asks for the stores with these numbers.
/// </summary>
public class StoreInfoRequest
{
    public IEnumerable<int> StoreNumbers { get; set; } = [];
}
