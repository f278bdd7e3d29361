/*
 * Stands in for the shelf-location backend. Every call, read or change, answers with the same two
 * shelf locations from one list held by the instance, wrapped in a completed Task with the fixed
 * CorrelationId.
 */
using InStoreBackend.Client.ShelfLocationApi;
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ShelfLocations;

namespace InStoreApp.Fakes.ApiClients;

public class FakeShelfLocationApiClient : IShelfLocationApiClient
{
    private const string CorrelationId = "12345";

    /// <summary>
    /// A single list shared by every method and returned by reference, so a caller that adds to or
    /// edits it changes what later calls on this instance return. Neither entry has IsMain set.
    /// </summary>
    private readonly List<ShelfLocation> _shelfLocations = [
        new ShelfLocation() { ShelfType = "Połka", ShelfNumber = "23A", ShelfArea = "Area 2", IsMain = false },
        new ShelfLocation() { ShelfType = "Połka", ShelfNumber = "45G", ShelfArea = "Area 3", IsMain = false }
    ];
    /// <summary>
    /// Add, remove and set-main calls leave the list untouched and ignore request and storeNo, so
    /// after SetMainShelf both entries still report IsMain false.
    /// </summary>
    public Task<InStoreApiResponse<List<ShelfLocation>>> AddItemShelfLink(AddItemShelfLinkRequest request, int storeNo)
    {
        return Task.FromResult(new InStoreApiResponse<List<ShelfLocation>>(CorrelationId, _shelfLocations));
    }

    public Task<InStoreApiResponse<List<ShelfLocation>>> GetShelfLocation(long itemId, int storeNo)
    {
        return Task.FromResult(new InStoreApiResponse<List<ShelfLocation>>(CorrelationId, _shelfLocations));
    }

    public Task<InStoreApiResponse<List<ShelfLocation>>> RemoveItemShelfLink(RemoveItemShelfLinkRequest request,
        int storeNo)
    {
        return Task.FromResult(new InStoreApiResponse<List<ShelfLocation>>(CorrelationId, _shelfLocations));
    }

    public Task<InStoreApiResponse<List<ShelfLocation>>> SearchShelfLocation(string shelfNumber, int storeNo)
    {
        return Task.FromResult(new InStoreApiResponse<List<ShelfLocation>>(CorrelationId, _shelfLocations));
    }

    public Task<InStoreApiResponse<List<ShelfLocation>>> SetMainShelf(SetMainShelfRequest request, int storeNo)
    {
        return Task.FromResult(new InStoreApiResponse<List<ShelfLocation>>(CorrelationId, _shelfLocations));
    }
}
