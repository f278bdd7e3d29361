/*
 * Declares the stock-transaction cart operations: creating a cart, reading, submitting, deleting,
 * pausing and resuming it, adding, updating and removing its lines, and fetching updated prices.
 * Every operation after creation names its cart by Guid. Every one answers with a
 * StockTransactionCart wrapped in InStoreApiResponse.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.StockTransaction.Requests;
using System;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockTransactionApi;

public interface IStockTransactionApiClient
{
	Task<InStoreApiResponse<StockTransactionCart>> CreateStockTransaction(CreateStockTransactionRequest request);

	Task<InStoreApiResponse<StockTransactionCart>> GetStockTransaction(Guid cartId);

	Task<InStoreApiResponse<StockTransactionCart>> SubmitStockTransaction(Guid cartId,
		SubmitStockTransactionRequest submitStockTransactionRequest);

	Task<InStoreApiResponse<StockTransactionCart>> DeleteStockTransaction(Guid cartId);

	Task<InStoreApiResponse<StockTransactionCart>> AddItemToStockTransaction(Guid cartId,
		AddItemToStockTransactionRequest request);

	Task<InStoreApiResponse<StockTransactionCart>> UpdateStockTransactionCartLine(Guid cartId,
		UpdateStockTransactionCartLineRequest request);

	Task<InStoreApiResponse<StockTransactionCart>> RemoveItemFromStockTransaction(Guid cartId,
		RemoveItemFromStockTransactionRequest request);

	/// <summary>
	/// Takes only the cart id, so nothing but that id identifies which prices to fetch.
	/// </summary>
	Task<InStoreApiResponse<StockTransactionCart>> GetUpdatedPrices(Guid cartId);

	Task<InStoreApiResponse<StockTransactionCart>> PauseStockTransaction(Guid cartId);

	Task<InStoreApiResponse<StockTransactionCart>> ResumeStockTransaction(Guid cartId);
}
