/*
 * Contract for a stock-count workflow built on count groups. A store's groups are listed by store
 * number, and StartCounting opens a count cart for one group. Every later step addresses that cart
 * by its Guid: adding, updating or removing lines, pausing, resuming, resetting, setting remaining
 * items to zero, submitting or cancelling. Each of those steps, and the cart lookup, returns a
 * CountGroupCart wrapped in the backend response type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountGroup.Requests;

namespace InStoreBackend.Client.CountGroupApi
{
    public interface ICountGroupApiClient
    {
        Task<InStoreApiResponse<IEnumerable<CountGroupHeader>>> GetCountGroups(int storeNumber);
        Task<InStoreApiResponse<CountGroupCart>> StartCounting(int storeNumber, int countGroupId);
        Task<InStoreApiResponse<CountGroupCart>> UpdateCountGroupCart(Guid cartId, UpdateCountGroupRequest request);
        Task<InStoreApiResponse<CountGroupCart>> GetCountGroup(Guid cartId);
        Task<InStoreApiResponse<CountGroupCart>> SubmitCountGroup(Guid cartId, SubmitCountGroupRequest submitCountGroupRequest);
        Task<InStoreApiResponse<CountGroupCart>> CancelCounting(Guid cartId);
        Task<InStoreApiResponse<CountGroupCart>> AddItemToCountGroup(Guid cartId, AddItemToCountGroupRequest item);
        Task<InStoreApiResponse<CountGroupCart>> UpdateCountGroupLine(Guid cartId, UpdateCountGroupLineRequest item);
        Task<InStoreApiResponse<CountGroupCart>> RemoveItemFromCountGroup(Guid cartId, RemoveItemFromCountGroupRequest request);
        /// <summary>
        /// The one per-item query: shelf quantities for a single item in the cart, identified by a
        /// long item id.
        /// </summary>
        Task<InStoreApiResponse<IEnumerable<QuantityPerShelf>>> GetQuantityPerShelf(Guid cartId, long itemId);
        Task<InStoreApiResponse<CountGroupCart>> SetRemainingToZero(Guid cartId);
        Task<InStoreApiResponse<CountGroupCart>> ResetCount(Guid cartId);
        Task<InStoreApiResponse<CountGroupCart>> PauseCountGroup(Guid cartId);
        Task<InStoreApiResponse<CountGroupCart>> ResumeCountGroup(Guid cartId);
    }
}
