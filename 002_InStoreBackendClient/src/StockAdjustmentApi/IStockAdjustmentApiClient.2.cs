/*
 * Declares asynchronous operations on a stock adjustment cart: creation, then reads, line edits,
 * price refresh, pause, resume, submission and deletion, each addressed by a Guid cart id. Every
 * member, deletion included, returns an InStoreApiResponse wrapping a StockAdjustmentCart.
 */
using System;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockAdjustment;
using InStoreBackend.Contracts.StockAdjustment.Requests;

namespace InStoreBackend.Client.StockAdjustmentApi;

public interface IStockAdjustmentApiClient
{
    /// <summary>
    /// The only member that takes no cart id; the other nine each address an existing cart by its
    /// Guid.
    /// </summary>
    Task<InStoreApiResponse<StockAdjustmentCart>> CreateStockAdjustment(CreateStockAdjustmentRequest request);
    Task<InStoreApiResponse<StockAdjustmentCart>> GetStockAdjustment(Guid cartId);
    Task<InStoreApiResponse<StockAdjustmentCart>> SubmitStockAdjustment(Guid cartId, SubmitStockAdjustmentRequest submitStockAdjustmentRequest);
    Task<InStoreApiResponse<StockAdjustmentCart>> DeleteStockAdjustment(Guid cartId);
    Task<InStoreApiResponse<StockAdjustmentCart>> AddItemToStockAdjustment(Guid cartId, AddItemToStockAdjustmentRequest request);
    Task<InStoreApiResponse<StockAdjustmentCart>> UpdateStockAdjustmentCartLine(Guid cartId, UpdateStockAdjustmentCartLineRequest request);
    Task<InStoreApiResponse<StockAdjustmentCart>> RemoveItemFromStockAdjustment(Guid cartId, RemoveItemFromStockAdjustmentRequest request);
    /// <summary>
    /// Takes only the cart id, with no request body.
    /// </summary>
    Task<InStoreApiResponse<StockAdjustmentCart>> GetUpdatedPrices(Guid cartId);
    Task<InStoreApiResponse<StockAdjustmentCart>> PauseStockAdjustment(Guid cartId);
    Task<InStoreApiResponse<StockAdjustmentCart>> ResumeStockAdjustment(Guid cartId);
}
