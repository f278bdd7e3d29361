using InStoreApp.Models.Store;

namespace InStoreApp.Services.Store;

/// <summary>
/// Service to select a store
/// Used for selecting a store
/// </summary>
public interface IStoreService
{
    /// <summary>
    /// Get a list of all the stores
    /// </summary>
    Task<List<StoreModel>?> GetAllStores();
}
