/*
 * Declares a manual goods receival: create it, add or remove scanned items, then complete or
 * delete it; each call returns a success flag.
 */
using System.Threading.Tasks;

namespace InStoreApp.Services.ItemTransaction.GoodsReceivalManual;

public interface IGoodsReceivalManualService
{
    Task<bool> CreateNewGoodsReceival();
    Task<bool> AddItemToGoodsReceival(string scanCode, decimal quantityDiff = 1);
    Task<bool> DeleteItemFromGoodsReceival(string scanCode);
    Task<bool> CompleteGoodsReceival();
    Task<bool> DeleteGoodsReceival();
    Task<bool> CreateCartAddItems(string ean);
}
