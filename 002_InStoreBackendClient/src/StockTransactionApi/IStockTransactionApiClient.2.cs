/*
 * Declares asynchronous operations on a stock transaction cart, with the same ten operations as
 * the stock adjustment client but with StockTransaction request and cart types. Every member
 * returns an InStoreApiResponse wrapping a StockTransactionCart.
 */
using System;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.StockTransaction.Requests;

namespace InStoreBackend.Client.StockTransactionApi;

public interface IStockTransactionApiClient
{
    /// <summary>
    /// Only creation lacks a cart id; the other nine members each target an existing cart by its
    /// Guid.
    /// </summary>
    Task<InStoreApiResponse<StockTransactionCart>> CreateStockTransaction(CreateStockTransactionRequest request);
    Task<InStoreApiResponse<StockTransactionCart>> GetStockTransaction(Guid cartId);
    /// <summary>
    /// Submission pairs the cart id with its own request body, while get, delete, price refresh,
    /// pause and resume take the id alone.
    /// </summary>
    Task<InStoreApiResponse<StockTransactionCart>> SubmitStockTransaction(Guid cartId, SubmitStockTransactionRequest submitStockTransactionRequest);
    Task<InStoreApiResponse<StockTransactionCart>> DeleteStockTransaction(Guid cartId);
    Task<InStoreApiResponse<StockTransactionCart>> AddItemToStockTransaction(Guid cartId, AddItemToStockTransactionRequest request);
    Task<InStoreApiResponse<StockTransactionCart>> RemoveItemFromStockTransaction(Guid cartId, RemoveItemFromStockTransactionRequest request);
    Task<InStoreApiResponse<StockTransactionCart>> UpdateStockTransactionCartLine(Guid cartId, UpdateStockTransactionCartLineRequest request);
    Task<InStoreApiResponse<StockTransactionCart>> GetUpdatedPrices(Guid cartId);
    Task<InStoreApiResponse<StockTransactionCart>> PauseStockTransaction(Guid cartId);
    Task<InStoreApiResponse<StockTransactionCart>> ResumeStockTransaction(Guid cartId);
}
