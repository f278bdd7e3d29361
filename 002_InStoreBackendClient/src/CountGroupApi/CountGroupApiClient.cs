/*
 * Wraps the count-group HTTP endpoints in typed calls, each a single expression that forwards to
 * the shared RestClient and returns its task without awaiting it. Listing groups and starting a
 * count address the server by store number and count group id. Every later call, from editing
 * lines through submit, cancel, pause and resume, addresses the cart by Guid instead. Line
 * operations share one "{cartId}/items" route and differ only by verb: POST adds, PUT updates, and
 * DELETE removes, sending a request body.
 */
namespace InStoreBackend.Client.CountGroupApi;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountGroup.Requests;

/// <inheritdoc />
public class CountGroupApiClient : ICountGroupApiClient
{
    /// <summary>
    /// Created once in the constructor and read by every method, so all calls go through the same
    /// HttpClient and route prefix. Nothing in this class disposes it.
    /// </summary>
    private readonly RestClient _client;

    /// <summary>
    /// Instantiate new instance.
    /// </summary>
    /// <param name="httpClient">Configured http client to use.</param>
    public CountGroupApiClient(HttpClient httpClient)
    {
        // Every method passes only the part after this prefix, which ends in a slash, while the
        // segments start without one. GetCountGroups and GetCountGroup both send one bare segment:
        // store number 42 becomes "42", and a Guid becomes its 36-character hyphenated form.
        // StartCounting posts a null body, whereas pause and resume post an empty anonymous
        // object. ResetCount and SetRemainingToZero pass no body argument at all.
        this._client = new RestClient(httpClient, "api/countgroup/");
    }

    /// <inheritdoc />
    public Task<InStoreApiResponse<IEnumerable<CountGroupHeader>>> GetCountGroups(int storeNumber)
         => this._client.GetAsJsonAsync<IEnumerable<CountGroupHeader>>($"{storeNumber}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> StartCounting(int storeNumber, int countGroupId)
        => this._client.PostAsJsonAsync<CountGroupCart>($"{storeNumber}/{countGroupId}", null);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> UpdateCountGroupCart(Guid cartId, UpdateCountGroupRequest request)
        => this._client.PatchAsJsonAsync<CountGroupCart>($"{cartId}", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> GetCountGroup(Guid cartId)
        => this._client.GetAsJsonAsync<CountGroupCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> SubmitCountGroup(Guid cartId, SubmitCountGroupRequest submitCountGroupRequest)
        => this._client.PostAsJsonAsync<CountGroupCart>($"{cartId}/submit", submitCountGroupRequest);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> CancelCounting(Guid cartId)
        => this._client.DeleteAsJsonAsync<CountGroupCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> AddItemToCountGroup(Guid cartId, AddItemToCountGroupRequest item)
        => this._client.PostAsJsonAsync<CountGroupCart>($"{cartId}/items", item);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> UpdateCountGroupLine(Guid cartId, UpdateCountGroupLineRequest item)
        => this._client.PutAsJsonAsync<CountGroupCart>($"{cartId}/items", item);

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> RemoveItemFromCountGroup(Guid cartId, RemoveItemFromCountGroupRequest request)
        => this._client.DeleteAsJsonAsync<CountGroupCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<IEnumerable<QuantityPerShelf>>> GetQuantityPerShelf(Guid cartId, long itemId)
        => this._client.GetAsJsonAsync<IEnumerable<QuantityPerShelf>>($"{cartId}/{itemId}/qtyPerShelf");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> ResetCount(Guid cartId)
        => this._client.PatchAsJsonAsync<CountGroupCart>($"{cartId}/reset");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> SetRemainingToZero(Guid cartId)
        => this._client.PatchAsJsonAsync<CountGroupCart>($"{cartId}/countremaining");

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> PauseCountGroup(Guid cartId)
        => _client.PostAsJsonAsync<CountGroupCart>($"{cartId}/pause", new { });

    /// <inheritdoc />
    public Task<InStoreApiResponse<CountGroupCart>> ResumeCountGroup(Guid cartId)
        => _client.PostAsJsonAsync<CountGroupCart>($"{cartId}/resume", new { });
}
