/*
 * Declares the asynchronous contract for manual goods-receival carts, in the same shape as the
 * count-list contract. A create member takes a request, and the rest act on a cart named by its
 * Guid: read, submit, delete, edit lines, refresh prices, pause and resume. Every member returns
 * InStoreApiResponse wrapping a nullable GoodsReceivalManualCart.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Manual.Request;

namespace InStoreBackend.Client.GoodsReceivalManualApi;

public interface IGoodsReceivalManualApiClient
{
    Task<InStoreApiResponse<GoodsReceivalManualCart?>> CreateGoodsReceivalManual(
        CreateGoodsReceivalManualRequest request);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> GetGoodsReceivalManual(Guid cartId);

    /// <summary>
    /// Submission needs its own request object alongside the cart id, whereas delete, pause and
    /// resume take the id alone.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalManualCart?>> SubmitGoodsReceivalManual(Guid cartId,
        SubmitGoodsReceivalManualRequest submitGoodsReceivalManualRequest);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> DeleteGoodsReceivalManual(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> AddItemToGoodsReceivalManual(Guid cartId, AddItemToGoodsReceivalManualRequest request);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> UpdateGoodsReceivalManualCartLine(Guid cartId,
        UpdateGoodsReceivalManualCartLineRequest request);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> RemoveItemFromGoodsReceivalManual(Guid cartId,
        RemoveItemFromGoodsReceivalManualRequest request);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> GetUpdatedPrices(Guid cartId);

    /// <summary>
    /// The pause and resume members carry no Manual suffix, unlike the other members, so
    /// implementations must match these exact names.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalManualCart?>> PauseGoodsReceival(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalManualCart?>> ResumeGoodsReceival(Guid cartId);
}
