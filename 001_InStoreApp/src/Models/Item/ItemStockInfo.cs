using InStoreBackend.Contracts.StockInfo;

namespace InStoreApp.Models.Item;

/// <summary>
/// Represents the stock information of a specific item, including stock levels and availability across different stores.
/// </summary>
public class ItemStockInfo
{
    /// <summary>
    /// Stock, AvailableStock and SeasonalStorage are filled by Convert; StockInOtherStores and
    /// StoreAvailableStocks are not, so after Convert they stay zero and an empty list.
    /// </summary>
    public decimal Stock { get; set; }
    public decimal AvailableStock { get; set; }
    public decimal SeasonalStorage { get; set; }
    public decimal StockInOtherStores { get; set; }
    public List<StoreAvailableStock> StoreAvailableStocks { get; set; } = new();
    public DateTimeOffset? LatestStocktakingUtc { get; set; }

    /// <summary>
    /// Copies only stock levels and the stocktaking time from the backend contract into this
    /// bindable model.
    /// </summary>
    public static ItemStockInfo Convert(InStoreBackend.Contracts.StockInfo.ItemStockInfo stockInfo)
    {
        return new ItemStockInfo
        {
            Stock = stockInfo.Stock,
            AvailableStock = stockInfo.AvailableStock,
            SeasonalStorage = stockInfo.SeasonalStorage,
            LatestStocktakingUtc = stockInfo.LatestStocktakingUtc,
        };
    }
}
