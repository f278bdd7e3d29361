/*
 * Declares two item stock lookups that may return null: one without parameters and one taking an
 * item id and store number.
 */
using InStoreApp.Models.Item;

namespace InStoreApp.Services.StockInfo;

public interface IStockInfoService
{
    Task<ItemStockInfo?> GetItemStock();
    Task<ItemStockInfo?> GetItemStock(long itemId, int storeNo);
}
