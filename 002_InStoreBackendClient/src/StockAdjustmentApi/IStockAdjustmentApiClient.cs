/*
 * Declares the stock-adjustment cart operations: creating a cart, reading, submitting, deleting,
 * pausing and resuming it, adding, updating and removing its lines, and fetching updated prices.
 * Every operation after creation names its cart by Guid. Every one answers with a
 * StockAdjustmentCart wrapped in InStoreApiResponse.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockAdjustment;
using InStoreBackend.Contracts.StockAdjustment.Requests;
using System;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockAdjustmentApi;

public interface IStockAdjustmentApiClient
{
	Task<InStoreApiResponse<StockAdjustmentCart>> CreateStockAdjustment(CreateStockAdjustmentRequest request);

	Task<InStoreApiResponse<StockAdjustmentCart>> GetStockAdjustment(Guid cartId);

	Task<InStoreApiResponse<StockAdjustmentCart>> SubmitStockAdjustment(Guid cartId,
		SubmitStockAdjustmentRequest submitStockAdjustmentRequest);

	Task<InStoreApiResponse<StockAdjustmentCart>> DeleteStockAdjustment(Guid cartId);

	Task<InStoreApiResponse<StockAdjustmentCart>> AddItemToStockAdjustment(Guid cartId,
		AddItemToStockAdjustmentRequest request);

	Task<InStoreApiResponse<StockAdjustmentCart>> UpdateStockAdjustmentCartLine(Guid cartId,
		UpdateStockAdjustmentCartLineRequest request);

	Task<InStoreApiResponse<StockAdjustmentCart>> RemoveItemFromStockAdjustment(Guid cartId,
		RemoveItemFromStockAdjustmentRequest request);

	/// <summary>
	/// Takes only the cart id, so nothing but that id identifies which prices to fetch.
	/// </summary>
	Task<InStoreApiResponse<StockAdjustmentCart>> GetUpdatedPrices(Guid cartId);

	Task<InStoreApiResponse<StockAdjustmentCart>> PauseStockAdjustment(Guid cartId);

	Task<InStoreApiResponse<StockAdjustmentCart>> ResumeStockAdjustment(Guid cartId);
}
