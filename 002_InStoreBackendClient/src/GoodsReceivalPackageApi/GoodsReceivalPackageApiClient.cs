/*
 * Maps goods-receival-by-package operations onto HTTP calls through one RestClient, with each
 * method forwarding and returning the task unawaited. Listing a store's packages uses a "package/"
 * segment, so the store-number route never has the same shape as a cart route, which begins with a
 * Guid. A cart is created by posting the request to the prefix with no segment. GET, PATCH and
 * DELETE on "{cartId}" then read, update and delete it, and "{cartId}/items" takes POST, PUT and
 * DELETE to add, update and remove lines.
 */
namespace InStoreBackend.Client.GoodsReceivalPackageApi;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival.Packages;
using InStoreBackend.Contracts.GoodsReceival.Packages.Request;

/// <inheritdoc />
public class GoodsReceivalPackageApiClient : IGoodsReceivalPackageApiClient
{
    /// <summary>
    /// Assigned once in the constructor and shared by every method; nothing here disposes the
    /// HttpClient it wraps.
    /// </summary>
    private readonly RestClient _client;

    /// <summary>
    /// Instantiate new instance.
    /// </summary>
    /// <param name="httpClient">Configured http client to use.</param>
    public GoodsReceivalPackageApiClient(HttpClient httpClient)
    {
        // Segments are written without a leading slash after this slash-terminated prefix, so
        // store 7 gives "package/7". CheckAll and ResetCount send PATCH with only a segment and no
        // request object. UpdateGoodsReceivalPackageCart, by contrast, passes its request on the
        // bare "{cartId}" route.
        this._client = new RestClient(httpClient, "api/goodsReceivalPackage/");
    }

    /// <inheritdoc />
    public Task<InStoreApiResponse<IEnumerable<PackageHeader>>> GetPackages(int storeNumber)
        => this._client.GetAsJsonAsync<IEnumerable<PackageHeader>>($"package/{storeNumber}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> CreateGoodsReceivalPackage(CreateGoodsReceivalPackageRequest request)
        => this._client.PostAsJsonAsync<GoodsReceivalPackageCart>(request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> GetGoodsReceivalPackage(Guid cartId)
        => this._client.GetAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> SubmitGoodsReceivalPackage(Guid cartId, SubmitGoodsReceivalPackageRequest submitGoodsReceivalPackageRequest)
        => this._client.PostAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/submit", submitGoodsReceivalPackageRequest);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> DeleteGoodsReceivalPackage(Guid cartId)
        => this._client.DeleteAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> AddItemToGoodsReceivalPackage(Guid cartId, AddItemToGoodsReceivalPackageRequest request)
        => this._client.PostAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> UpdateGoodsReeivalPackageCartLine(Guid cartId, UpdateGoodsReeivalPackageCartLineRequest request)
        => this._client.PutAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/items", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> RemoveItemFromGoodsReceivalPackage(Guid cartId, RemoveItemFromGoodsReceivalPackageRequest request)
        => this._client.DeleteAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/items", request);

    ///  <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> UpdateGoodsReceivalPackageCart(Guid cartId, UpdateGoodsReceivalPackageRequest request)
        => this._client.PatchAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}", request);

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> CheckAll(Guid cartId)
        => this._client.PatchAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/checkall");

    /// <inheritdoc />
    public Task<InStoreApiResponse<GoodsReceivalPackageCart>> ResetCount(Guid cartId)
        => this._client.PatchAsJsonAsync<GoodsReceivalPackageCart>($"{cartId}/reset");
}
