/*
 * Declares asynchronous shelf-location calls. Each call takes the store number as a separate int
 * and returns a nullable List of ShelfLocation wrapped in InStoreApiResponse. That includes the
 * members that add, remove or promote an item-shelf link from a request.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ShelfLocations;

namespace InStoreBackend.Client.ShelfLocationApi;

public interface IShelfLocationApiClient
{
    Task<InStoreApiResponse<List<ShelfLocation>?>> GetShelfLocation(long itemId, int storeNo);
    Task<InStoreApiResponse<List<ShelfLocation>?>> SearchShelfLocation(string shelfNumber, int storeNo);
    Task<InStoreApiResponse<List<ShelfLocation>?>> AddItemShelfLink(AddItemShelfLinkRequest request, int storeNo);
    Task<InStoreApiResponse<List<ShelfLocation>?>> RemoveItemShelfLink(RemoveItemShelfLinkRequest request, int storeNo);
    Task<InStoreApiResponse<List<ShelfLocation>?>> SetMainShelf(SetMainShelfRequest request, int storeNo);
}
