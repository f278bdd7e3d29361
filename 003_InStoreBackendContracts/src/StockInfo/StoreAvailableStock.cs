namespace InStoreBackend.Contracts.StockInfo;

/// <summary>
/// Stock of one item in another store.
/// </summary>
public class StoreAvailableStock
{
    public int StoreNo { get; set; }
    public string? StoreName { get; set; }
    public decimal Stock { get; set; }
}
