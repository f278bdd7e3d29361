/*
 * Declares the goods-receival cart operations the client exposes: create, read, submit, delete,
 * and adding or removing items. Each returns the cart wrapped in InStoreApiResponse.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Requests;
using System;
using System.Threading.Tasks;

namespace InStoreBackend.Client.GoodsReceivalApi
{
    /// <summary>
    /// Apart from creation, every operation addresses an existing cart by its Guid; item changes
    /// also take a request object naming the item.
    /// </summary>
    public interface IGoodsReceivalApiClient
    {
        Task<InStoreApiResponse<GoodsReceivalCart>> CreateGoodsReceival(CreateGoodsReceivalRequest request);
        Task<InStoreApiResponse<GoodsReceivalCart>> GetGoodsReceival(Guid cartId);
        Task<InStoreApiResponse<GoodsReceivalCart>> SubmitGoodsReceival(Guid cartId);
        Task<InStoreApiResponse<GoodsReceivalCart>> DeleteGoodsReceival(Guid cartId);
        Task<InStoreApiResponse<GoodsReceivalCart>> AddItemToGoodsReceival(Guid cartId, AddItemToGoodsReceivalRequest request);
        Task<InStoreApiResponse<GoodsReceivalCart>> RemoveItemFromGoodsReceival(Guid cartId, RemoveItemFromGoodsReceivalRequest request);
    }
}
