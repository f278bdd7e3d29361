namespace InStoreBackend.Contracts.StockInfo;

/// <summary>
/// Stock of one item in one store.
/// </summary>
public class ItemStockInfo
{
    public decimal Stock { get; set; }
    public decimal AvailableStock { get; set; }
    public decimal SeasonalStorage { get; set; }
    public DateTimeOffset? LatestStocktakingUtc { get; set; }
}
