/*
 * Declares one parameterless lookup that returns an ItemPrice or null.
 */
using InStoreApp.Models.Price;

namespace InStoreApp.Services.PriceInfo;

public interface IPriceInfoService
{
    Task<ItemPrice?> GetPriceForItem();
}
