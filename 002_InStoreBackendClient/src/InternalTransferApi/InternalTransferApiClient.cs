/*
 * Wraps the internal-transfer cart endpoints in typed calls. The constructor builds one RestClient
 * over the injected HttpClient with the "api/internalTransfer/" prefix. Each method picks an HTTP
 * verb and a path built from the cart id, and returns the cart as an InStoreApiResponse. A
 * transfer is created first, which yields the Guid every later call needs; then lines are added,
 * changed or removed and the cart is submitted, paused, resumed or deleted. No state is kept
 * between calls, and no call takes a cancellation token.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.InternalTransfer;
using InStoreBackend.Contracts.InternalTransfer.Request;

namespace InStoreBackend.Client.InternalTransferApi;

public class InternalTransferApiClient : IInternalTransferApiClient
{
    private readonly RestClient _client;

    public InternalTransferApiClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/internalTransfer/");
    }
    public Task<InStoreApiResponse<InternalTransferCart>> CreateInternalTransfer(CreateInternalTransferRequest request)
    {
        // Uses the overload with no path, so no cart-id segment is added to the prefix.
        return _client.PostAsJsonAsync<InternalTransferCart>(request);
    }
    public Task<InStoreApiResponse<InternalTransferCart>> GetInternalTransfer(Guid cartId)
    {
        // The Guid is interpolated in its default hyphenated "D" format, and that string alone is
        // the relative path.
        return _client.GetAsJsonAsync<InternalTransferCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<InternalTransferCart>> SubmitInternalTransfer(Guid cartId, SubmitInternalTransferRequest submitInternalTransferRequest)
    {
        return _client.PostAsJsonAsync<InternalTransferCart>($"{cartId}/submit", submitInternalTransferRequest);
    }

    public Task<InStoreApiResponse<InternalTransferCart>> DeleteInternalTransfer(Guid cartId)
    {
        return _client.DeleteAsJsonAsync<InternalTransferCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<InternalTransferCart>> AddItemToInternalTransfer(Guid cartId, AddItemToInternalTransferRequest request)
    {
        // Add, update and remove share the "{cartId}/items" path and differ only by verb: POST,
        // PUT and DELETE, each with a body.
        return _client.PostAsJsonAsync<InternalTransferCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<InternalTransferCart>> UpdateInternalTransferCartLine(Guid cartId, UpdateInternalTransferCartLineRequest request)
    {
        return _client.PutAsJsonAsync<InternalTransferCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<InternalTransferCart>> RemoveItemFromInternalTransfer(Guid cartId, RemoveItemFromInternalTransferRequest request)
    {
        return _client.DeleteAsJsonAsync<InternalTransferCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<InternalTransferCart>> GetUpdatedPrices(Guid cartId)
    {
        return _client.GetAsJsonAsync<InternalTransferCart>($"{cartId}/updatedPrices");
    }

    public Task<InStoreApiResponse<InternalTransferCart>> PauseInternalTransfer(Guid cartId)
    {
        // Pause and resume send an empty anonymous object as the body; only the last path segment
        // tells the two actions apart.
        return _client.PostAsJsonAsync<InternalTransferCart>($"{cartId}/pause", new {});
    }

    public Task<InStoreApiResponse<InternalTransferCart>> ResumeInternalTransfer(Guid cartId)
    {
        return _client.PostAsJsonAsync<InternalTransferCart>($"{cartId}/resume", new {});
    }
}
