/*
 * Wraps the purchase-order endpoints under "api/purchaseOrder/" through one RestClient. The
 * supplier list is the only call not tied to a cart. Other calls follow the cart life cycle:
 * create to obtain the Guid, then add, update or remove lines under "{cartId}/items", refresh
 * prices, pause or resume, and submit or delete. Each result is the server's PurchaseOrderCart
 * inside an InStoreApiResponse, and no call takes a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.PurchaseOrder;
using InStoreBackend.Contracts.PurchaseOrder.Requests;

namespace InStoreBackend.Client.PurchaseOrderApi;

public class PurchaseOrderApiClient : IPurchaseOrderApiClient
{
    private readonly RestClient _client;

    public PurchaseOrderApiClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/purchaseOrder/");
    }

    public Task<InStoreApiResponse<List<SupplierHeader>>> GetSuppliers()
    {
        // A fixed "suppliers" path that needs no cart.
        return _client.GetAsJsonAsync<List<SupplierHeader>>("suppliers");
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> CreatePurchaseOrder(CreatePurchaseOrderRequest request)
    {
        // No path is given, so the request is posted to the prefix.
        return _client.PostAsJsonAsync<PurchaseOrderCart>(request);
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> GetPurchaseOrder(Guid cartId)
    {
        return _client.GetAsJsonAsync<PurchaseOrderCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> SubmitPurchaseOrder(Guid cartId, SubmitPurchaseOrderRequest submitPurchaseOrderRequest)
    {
        return _client.PostAsJsonAsync<PurchaseOrderCart>($"{cartId}/submit", submitPurchaseOrderRequest);
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> DeletePurchaseOrder(Guid cartId)
    {
        return _client.DeleteAsJsonAsync<PurchaseOrderCart>($"{cartId}");
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> AddItemToPurchaseOrder(Guid cartId, AddItemToPurchaseOrderRequest request)
    {
        return _client.PostAsJsonAsync<PurchaseOrderCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> UpdatePurchaseOrderCartLine(Guid cartId, UpdatePurchaseOrderCartLineRequest request)
    {
        // Lines are added with POST, changed with PUT and removed with DELETE, all on the same
        // "{cartId}/items" path.
        return _client.PutAsJsonAsync<PurchaseOrderCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> RemoveItemFromPurchaseOrder(Guid cartId, RemoveItemFromPurchaseOrderRequest request)
    {
        return _client.DeleteAsJsonAsync<PurchaseOrderCart>($"{cartId}/items", request);
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> GetUpdatedPrices(Guid cartId)
    {
        // A GET that returns the whole cart from "updatedPrices", not just the prices.
        return _client.GetAsJsonAsync<PurchaseOrderCart>($"{cartId}/updatedPrices");
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> PausePurchaseOrder(Guid cartId)
    {
        // Pause and resume post an empty anonymous object as the body.
        return _client.PostAsJsonAsync<PurchaseOrderCart>($"{cartId}/pause", new {});
    }

    public Task<InStoreApiResponse<PurchaseOrderCart>> ResumePurchaseOrder(Guid cartId)
    {
        return _client.PostAsJsonAsync<PurchaseOrderCart>($"{cartId}/resume", new {});
    }
}
