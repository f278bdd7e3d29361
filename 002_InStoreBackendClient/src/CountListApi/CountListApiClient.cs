/*
 * Wraps the count-list HTTP endpoints in typed calls that forward straight to one RestClient and
 * hand back its task unawaited. Unlike count groups, a count list is created by posting the
 * request to the route prefix itself with no segment, and every later call names the cart by Guid.
 * Items share the "{cartId}/items" route and are told apart by verb: POST adds, PUT changes a
 * line, and DELETE with a body removes.
 */
namespace InStoreBackend.Client.CountListApi;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.CountList.Requests;

/// <inheritdoc />
public class CountListApiClient : ICountListApiClient
{
    /// <summary>
    /// Set once in the constructor and shared by all methods. The HttpClient inside it is never
    /// disposed here.
    /// </summary>
    private readonly RestClient _client;

    /// <summary>
    /// Instantiate new instance.
    /// </summary>
    /// <param name="httpClient">Configured http client to use.</param>
    public CountListApiClient(HttpClient httpClient)
    {
        // The prefix ends in a slash and each method's segment begins without one.
        // GetQuantityPerShelf is the only call that takes an item id, a long, which it places
        // between the cart and the "qtyPerShelf" segment. Pause and resume send an empty anonymous
        // object as the body rather than none.
        this._client = new RestClient(httpClient, "api/countlist/");
    }

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> CreateCountList(CreateCountListRequest request)
        => this._client.PostAsJsonAsync<CountListCart>(request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> GetCountList(Guid cartId)
        => this._client.GetAsJsonAsync<CountListCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> SubmitCountList(Guid cartId, SubmitCountListRequest submitCountListRequest)
        => this._client.PostAsJsonAsync<CountListCart>($"{cartId}/submit", submitCountListRequest);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> DeleteCountList(Guid cartId)
        => this._client.DeleteAsJsonAsync<CountListCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> AddItemToCountList(Guid cartId, AddItemToCountListRequest request)
        => this._client.PostAsJsonAsync<CountListCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> UpdateCountListCartLine(Guid cartId, UpdateCountListCartLineRequest request)
        => this._client.PutAsJsonAsync<CountListCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> RemoveItemFromCountList(Guid cartId, RemoveItemFromCountListRequest request)
        => this._client.DeleteAsJsonAsync<CountListCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<IEnumerable<QuantityPerShelf>>> GetQuantityPerShelf(Guid cartId, long itemId)
        => this._client.GetAsJsonAsync<IEnumerable<QuantityPerShelf>>($"{cartId}/{itemId}/qtyPerShelf");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> GetUpdatedPrices(Guid cartId)
           => _client.GetAsJsonAsync<CountListCart>($"{cartId}/updatedPrices");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> PauseCountList(Guid cartId)
        => _client.PostAsJsonAsync<CountListCart>($"{cartId}/pause", new { });

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountListCart>> ResumeCountList(Guid cartId)
        => _client.PostAsJsonAsync<CountListCart>($"{cartId}/resume", new { });
}
