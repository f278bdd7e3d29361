/*
 * Maps the backend store info onto an app model, renaming StoreNo to StoreNumber and Id to
 * StoreId.
 */
using InStoreBackend.Contracts.Stores;

namespace InStoreApp.Models.Store;

public class StoreModel
{
    public string Name { get; set; }
    public int StoreNumber { get; set; }
    public int StoreId { get; set; }

    public static StoreModel FromBackendStoreInfo(StoreInfo storeInfo) =>
        new()
        {
            Name = storeInfo.Name,
            StoreNumber = storeInfo.StoreNo,
            StoreId = storeInfo.Id
        };
}
