/*
 * Wraps the prepare-shipment cart endpoints, sharing one RestClient with the
 * "api/prepareShipment/" prefix. Creating a cart yields the Guid that every other call uses in its
 * path. Storage entries, rather than items, are added with POST and removed with DELETE under
 * "{cartId}/storage". The cart can then be submitted, paused, resumed or removed with DELETE on
 * the bare cart id. Each call returns the server's PrepareShipmentCart inside an
 * InStoreApiResponse, and none accepts a cancellation token.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Shipment.PrepareShipment;
using InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

namespace InStoreBackend.Client.PrepareShipmentApi
{
    public class PrepareShipmentApiClient : IPrepareShipmentApiClient
    {
        private readonly RestClient _client;

        public PrepareShipmentApiClient(HttpClient httpClient)
        {
            _client = new RestClient(httpClient, "api/prepareShipment/");
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> CreatePrepareShipmentCart(CreatePrepareShipmentCart request)
        {
            // The request body is the CreatePrepareShipmentCart contract itself; with no path
            // given, it is posted to the prefix.
            return _client.PostAsJsonAsync<PrepareShipmentCart>(request);
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> GetPrepareShipment(Guid cartId)
        {
            return _client.GetAsJsonAsync<PrepareShipmentCart>($"{cartId}");
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> AddStorageToCart(Guid cartId, AddStorageToPrepareShipment request)
        {
            return _client.PostAsJsonAsync<PrepareShipmentCart>($"{cartId}/storage", request);
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> RemoveStorageFromCart(Guid cartId, RemoveStorageFromPrepareShipment request)
        {
            // Removal sends its body with DELETE on the same path that AddStorageToCart posts to.
            return _client.DeleteAsJsonAsync<PrepareShipmentCart>($"{cartId}/storage", request);
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> SubmitPrepareShipmentCart(Guid cartId,
            SubmitPrepareShipment submitPrepareShipment)
        {
            return _client.PostAsJsonAsync<PrepareShipmentCart>($"{cartId}/submit", submitPrepareShipment);
        }

        public Task<InStoreApiResponse<PrepareShipmentCart>> RemovePrepareShipmentCart(Guid cartId)
        {
            return _client.DeleteAsJsonAsync<PrepareShipmentCart>($"{cartId}");
        }
        public Task<InStoreApiResponse<PrepareShipmentCart>> PausePrepareShipmentCart(Guid cartId)
        {
            // Pause and resume post an empty anonymous object; only the final segment differs
            // between them.
            return _client.PostAsJsonAsync<PrepareShipmentCart>($"{cartId}/pause", new {});
        }
        public Task<InStoreApiResponse<PrepareShipmentCart>> ResumePrepareShipmentCart(Guid cartId)
        {
            return _client.PostAsJsonAsync<PrepareShipmentCart>($"{cartId}/resume", new {});
        }
    }
}
