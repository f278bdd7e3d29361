/*
 * Declares the asynchronous contract for order-based goods receival. Two store-scoped lookups
 * return order headers: a nullable list by store number, and a single nullable header by store and
 * order number. The cart members create, read, submit, delete and edit a GoodsReceivalOrderCart
 * named by its Guid, each wrapped in InStoreApiResponse. This contract has no price, pause or
 * resume members.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using InStoreBackend.Contracts.GoodsReceival.Orders.Request;

namespace InStoreBackend.Client.GoodsReceivalOrderApi;

public interface IGoodsReceivalOrderApiClient
{
    Task<InStoreApiResponse<IEnumerable<OrderHeader>?>> GetOrders(int storeNumber);
    
    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> CreateGoodsReceivalOrder(
        CreateGoodsReceivalOrderRequest request);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> GetGoodsReceivalOrder(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> SubmitGoodsReceivalOrder(Guid cartId,
        SubmitGoodsReceivalOrderRequest submitGoodsReceivalOrderRequest);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> DeleteGoodsReceivalOrder(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> AddItemToGoodsReceivalOrder(Guid cartId,
        AddItemToGoodsReceivalOrderRequest request);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> UpdateGoodsReceivalOrderCartLine(Guid cartId,
        UpdateGoodsReceivalOrderCartLineRequest request);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> RemoveItemFromGoodsReceivalOrder(Guid cartId,
        RemoveItemFromGoodsReceivalOrderRequest request);

    /// <summary>
    /// Edits the cart from an UpdateGoodsReceivalOrderRequest, separately from the per-line update
    /// above it.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> UpdateGoodsReceivalOrderCart(Guid cartId, UpdateGoodsReceivalOrderRequest request);

    /// <summary>
    /// CheckAll and ResetCount take only the cart id, with no request object describing which lines
    /// they touch.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> CheckAll(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalOrderCart?>> ResetCount(Guid cartId);

    Task<InStoreApiResponse<OrderHeader?>> GetOrder(int storeNumber, int orderNumber);
}
