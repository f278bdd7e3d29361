/*
 * Declares a promotion lookup by item id and store number that may return null.
 */
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Services.PromotionPrice;

public interface IPromotionPriceService
{
    Task<ItemPromotionDetails?> GetPromotionPriceOfItem(long itemId, int storeNumber);
}
