/*
 * Maps goods-receival-by-order operations onto HTTP calls through one RestClient, with each method
 * forwarding and returning the task unawaited. Order lookups go under an "orders/" segment keyed
 * by store number, plus order number for a single order, which keeps them apart from cart routes
 * that begin with a Guid. A cart is created by posting the request to the prefix itself.
 * Afterwards, GET, PATCH and DELETE on "{cartId}" read, update and delete it, and the
 * "{cartId}/items" route takes POST, PUT and DELETE for line changes.
 */
namespace InStoreBackend.Client.GoodsReceivalOrderApi;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using InStoreBackend.Contracts.GoodsReceival.Orders.Request;

/// <inheritdoc />
public class GoodsReceivalOrderApiClient : IGoodsReceivalOrderApiClient
{
    /// <summary>
    /// Built once by the constructor and read by every method, so they all share one HttpClient and
    /// route prefix.
    /// </summary>
    private readonly RestClient _client;

    /// <summary>
    /// Instantiate new instance.
    /// </summary>
    /// <param name="httpClient">Configured http client to use.</param>
    public GoodsReceivalOrderApiClient(HttpClient httpClient)
    {
        // The trailing slash here pairs with segments written without a leading one. For store 12
        // and order 3456, GetOrder sends "orders/12/3456", while GetOrders for the same store
        // sends "orders/12". CheckAll and ResetCount call PatchAsJsonAsync with only a segment and
        // no request object, unlike UpdateGoodsReceivalOrderCart.
        this._client = new RestClient(httpClient, "api/goodsReceivalOrder/");
    }

    /// <inheritdoc />
    public  Task<InStoreApiResponse<IEnumerable<OrderHeader>>> GetOrders(int storeNumber)
        => this._client.GetAsJsonAsync<IEnumerable<OrderHeader>>($"orders/{storeNumber}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> CreateGoodsReceivalOrder(CreateGoodsReceivalOrderRequest request)
        => this._client.PostAsJsonAsync<GoodsReceivalOrderCart>(request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> GetGoodsReceivalOrder(Guid cartId)
        => this._client.GetAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> SubmitGoodsReceivalOrder(Guid cartId, SubmitGoodsReceivalOrderRequest submitGoodsReceivalOrderRequest)
        => this._client.PostAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/submit", submitGoodsReceivalOrderRequest);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> DeleteGoodsReceivalOrder(Guid cartId)
        => this._client.DeleteAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> AddItemToGoodsReceivalOrder(Guid cartId, AddItemToGoodsReceivalOrderRequest request)
        => this._client.PostAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/items", request);

    ///  <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> UpdateGoodsReceivalOrderCartLine(Guid cartId, UpdateGoodsReceivalOrderCartLineRequest request)
        => this._client.PutAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> RemoveItemFromGoodsReceivalOrder(Guid cartId, RemoveItemFromGoodsReceivalOrderRequest request)
        => this._client.DeleteAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/items", request);

    ///  <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> UpdateGoodsReceivalOrderCart(Guid cartId, UpdateGoodsReceivalOrderRequest request)
        => this._client.PatchAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> CheckAll(Guid cartId)
        => this._client.PatchAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/checkall");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalOrderCart>> ResetCount(Guid cartId)
        => this._client.PatchAsJsonAsync<GoodsReceivalOrderCart>($"{cartId}/reset");

    /// <inheritdoc />
    public Task<InStoreApiResponse<OrderHeader>> GetOrder(int storeNumber, int orderNumber)
        => this._client.GetAsJsonAsync<OrderHeader>($"orders/{storeNumber}/{orderNumber}");
}
