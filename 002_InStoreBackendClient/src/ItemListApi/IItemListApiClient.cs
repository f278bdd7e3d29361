/*
 * Declares the asynchronous contract for item-list carts. A create member takes a request, and the
 * rest read, submit, delete, add or remove items, rename, pause or resume a cart named by its
 * Guid. Every member returns InStoreApiResponse wrapping a nullable ItemListCart.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ItemList;
using InStoreBackend.Contracts.ItemList.Requests;

namespace InStoreBackend.Client.ItemListApi;

public interface IItemListApiClient
{
    Task<InStoreApiResponse<ItemListCart?>> CreateItemList(CreateItemListRequest request);

    Task<InStoreApiResponse<ItemListCart?>> GetItemList(Guid cartId);

    Task<InStoreApiResponse<ItemListCart?>> SubmitItemList(Guid cartId, SubmitItemListRequest submitItemListRequest);

    Task<InStoreApiResponse<ItemListCart?>> DeleteItemList(Guid cartId);

    Task<InStoreApiResponse<ItemListCart?>> AddItemToItemList(Guid cartId, AddItemToItemListRequest request);

    /// <summary>
    /// Renaming goes through its own request type rather than a general update member.
    /// </summary>
    Task<InStoreApiResponse<ItemListCart?>> ChangeName(Guid cartId, ChangeItemListNameRequest request);

    Task<InStoreApiResponse<ItemListCart?>> RemoveItemFromItemList(Guid cartId,
        RemoveItemFromItemListRequest request);

    Task<InStoreApiResponse<ItemListCart?>> PauseItemList(Guid cartId);

    Task<InStoreApiResponse<ItemListCart?>> ResumeItemList(Guid cartId);
}
