/*
 * Maps manual goods-receival operations onto HTTP calls through one RestClient, returning each
 * response task unawaited. A cart starts from a create request posted to the route prefix with no
 * segment, and from then on every call addresses it by Guid. Line edits reuse the "{cartId}/items"
 * route, with POST, PUT and DELETE selecting add, update and remove. Unlike the order and package
 * carts, this one has no check-all or reset call but offers pause, resume and a price refresh.
 */
namespace InStoreBackend.Client.GoodsReceivalManualApi;

using System;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Manual.Request;

/// <inheritdoc />
public class GoodsReceivalManualApiClient : IGoodsReceivalManualApiClient
{
    /// <summary>
    /// Assigned only by the constructor; every method sends through it.
    /// </summary>
    private readonly RestClient _client;

    /// <summary>
    /// The caller must supply an already configured HttpClient, because nothing in this class sets
    /// its base address or headers.
    /// </summary>
    public GoodsReceivalManualApiClient(HttpClient httpClient)
    {
        // Method segments are written without a leading slash so they follow this slash-terminated
        // prefix. GetUpdatedPrices uses GET on "{cartId}/updatedPrices" and returns the whole cart
        // type, like the other cart calls.
        this._client = new RestClient(httpClient, "api/goodsReceivalManual/");
    }

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> CreateGoodsReceivalManual(CreateGoodsReceivalManualRequest request)
        => _client.PostAsJsonAsync<GoodsReceivalManualCart>(request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> GetGoodsReceivalManual(Guid cartId)
        => _client.GetAsJsonAsync<GoodsReceivalManualCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> SubmitGoodsReceivalManual(Guid cartId, SubmitGoodsReceivalManualRequest submitGoodsReceivalManualRequest)
        => _client.PostAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/submit", submitGoodsReceivalManualRequest);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> DeleteGoodsReceivalManual(Guid cartId)
        => _client.DeleteAsJsonAsync<GoodsReceivalManualCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> AddItemToGoodsReceivalManual(Guid cartId, AddItemToGoodsReceivalManualRequest request)
        => _client.PostAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> UpdateGoodsReceivalManualCartLine(Guid cartId, UpdateGoodsReceivalManualCartLineRequest request)
        => _client.PutAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> RemoveItemFromGoodsReceivalManual(Guid cartId, RemoveItemFromGoodsReceivalManualRequest request)
        => _client.DeleteAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/items", request);

    ///  <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> GetUpdatedPrices(Guid cartId)
       => _client.GetAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/updatedPrices");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> PauseGoodsReceival(Guid cartId)
        => _client.PostAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/pause", new { });

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalManualCart>> ResumeGoodsReceival(Guid cartId)
        => _client.PostAsJsonAsync<GoodsReceivalManualCart>($"{cartId}/resume", new { });
}
