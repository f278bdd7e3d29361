/*
 * Declares the asynchronous contract for count-list carts. One member creates a cart from a
 * request, and every later member names the cart by its Guid. Each member returns its result
 * inside InStoreApiResponse with a nullable payload. All members except the shelf-quantity lookup
 * carry a CountListCart, and the pause and resume members take nothing but the cart id.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.CountList.Requests;

namespace InStoreBackend.Client.CountListApi;

public interface ICountListApiClient
{
    Task<InStoreApiResponse<CountListCart?>> CreateCountList(CreateCountListRequest request);

    Task<InStoreApiResponse<CountListCart?>> GetCountList(Guid cartId);

    Task<InStoreApiResponse<CountListCart?>> SubmitCountList(Guid cartId, SubmitCountListRequest submitCountListRequest);

    Task<InStoreApiResponse<CountListCart?>> DeleteCountList(Guid cartId);

    Task<InStoreApiResponse<CountListCart?>> AddItemToCountList(Guid cartId, AddItemToCountListRequest request);

    Task<InStoreApiResponse<CountListCart?>> UpdateCountListCartLine(Guid cartId, UpdateCountListCartLineRequest request);

    Task<InStoreApiResponse<CountListCart?>> RemoveItemFromCountList(Guid cartId,
        RemoveItemFromCountListRequest request);

    /// <summary>
    /// Unlike the others, this member also takes a long item id and returns a nullable sequence of
    /// QuantityPerShelf rather than the cart.
    /// </summary>
    Task<InStoreApiResponse<IEnumerable<QuantityPerShelf>?>> GetQuantityPerShelf(Guid cartId, long itemId);

    Task<InStoreApiResponse<CountListCart?>> GetUpdatedPrices(Guid cartId);

    Task<InStoreApiResponse<CountListCart?>> PauseCountList(Guid cartId);

    Task<InStoreApiResponse<CountListCart?>> ResumeCountList(Guid cartId);
}
