/*
 * Wraps the item-list cart endpoints as typed calls that share one RestClient with the
 * "api/itemList/" prefix. A list is created first, and the returned cart's Guid keys every later
 * call. Items are added or removed under "{cartId}/items", the name is changed with PUT, and the
 * list can be paused, resumed, submitted or deleted. Each call returns the server's ItemListCart
 * inside an InStoreApiResponse. There is no per-line update and no cancellation token.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ItemList;
using InStoreBackend.Contracts.ItemList.Requests;

namespace InStoreBackend.Client.ItemListApi;

public class ItemListApiClient : IItemListApiClient
{
    private readonly RestClient _client;

    public ItemListApiClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/itemList/");
    }

    public Task<InStoreApiResponse<ItemListCart>> CreateItemList(CreateItemListRequest request)
    {
        // Posts to the prefix itself, as no path is given.
        return _client.PostAsJsonAsync<ItemListCart>(request);
    }

    public Task<InStoreApiResponse<ItemListCart>> GetItemList(Guid cartId)
    {
        return _client.GetAsJsonAsync<ItemListCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<ItemListCart>> SubmitItemList(Guid cartId, SubmitItemListRequest submitItemListRequest)
    {
        return _client.PostAsJsonAsync<ItemListCart>($"{cartId}/submit", submitItemListRequest);
    }

    public Task<InStoreApiResponse<ItemListCart>> DeleteItemList(Guid cartId)
    {
        return _client.DeleteAsJsonAsync<ItemListCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<ItemListCart>> AddItemToItemList(Guid cartId, AddItemToItemListRequest request)
    {
        return _client.PostAsJsonAsync<ItemListCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<ItemListCart>> ChangeName(Guid cartId, ChangeItemListNameRequest request)
    {
        // Renaming has its own "changeName" segment and uses PUT, unlike the item calls, which use
        // POST and DELETE.
        return _client.PutAsJsonAsync<ItemListCart>($"{cartId}/changeName", request);
    }

    public Task<InStoreApiResponse<ItemListCart>> RemoveItemFromItemList(Guid cartId, RemoveItemFromItemListRequest request)
    {
        return _client.DeleteAsJsonAsync<ItemListCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<ItemListCart>> PauseItemList(Guid cartId)
    {
        // Pause and resume post an empty anonymous object, so the verb and path alone select the
        // action.
        return _client.PostAsJsonAsync<ItemListCart>($"{cartId}/pause", new {});
    }

    public Task<InStoreApiResponse<ItemListCart>> ResumeItemList(Guid cartId)
    {
        return _client.PostAsJsonAsync<ItemListCart>($"{cartId}/resume", new {});
    }
}
