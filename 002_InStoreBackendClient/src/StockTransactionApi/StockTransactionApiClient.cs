/*
 * Maps each stock-transaction cart operation onto a path under api/stockTransaction/ of a shared
 * RestClient, with the cart id as the first path segment. Line operations share the {cartId}/items
 * path and differ only by HTTP verb: POST adds, PUT updates, DELETE removes.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.StockTransaction.Requests;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockTransactionApi;

public class StockTransactionApiClient : IStockTransactionApiClient
{
	private readonly RestClient _client;

	public StockTransactionApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "api/stockTransaction/");
	}

	public Task<InStoreApiResponse<StockTransactionCart>> CreateStockTransaction(
		CreateStockTransactionRequest request)
	{
		// Creation posts straight to api/stockTransaction/ itself, since no relative path is
		// given.
		return _client.PostAsJsonAsync<StockTransactionCart>(request);
	}

	public Task<InStoreApiResponse<StockTransactionCart>> GetStockTransaction(Guid cartId)
	{
		// The Guid uses its default text form, 32 hex digits in hyphenated groups, as the whole
		// relative path.
		return _client.GetAsJsonAsync<StockTransactionCart>($"{cartId}");
	}

	public Task<InStoreApiResponse<StockTransactionCart>> SubmitStockTransaction(Guid cartId,
		SubmitStockTransactionRequest submitStockTransactionRequest)
	{
		return _client.PostAsJsonAsync<StockTransactionCart>($"{cartId}/submit", submitStockTransactionRequest);
	}

	public Task<InStoreApiResponse<StockTransactionCart>> DeleteStockTransaction(Guid cartId)
	{
		// No content is passed, so this DELETE carries no body, unlike the line removal below.
		return _client.DeleteAsJsonAsync<StockTransactionCart>($"{cartId}");
	}

	public Task<InStoreApiResponse<StockTransactionCart>> AddItemToStockTransaction(Guid cartId,
		AddItemToStockTransactionRequest request)
	{
		return _client.PostAsJsonAsync<StockTransactionCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockTransactionCart>> UpdateStockTransactionCartLine(Guid cartId,
		UpdateStockTransactionCartLineRequest request)
	{
		return _client.PutAsJsonAsync<StockTransactionCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockTransactionCart>> RemoveItemFromStockTransaction(Guid cartId,
		RemoveItemFromStockTransactionRequest request)
	{
		return _client.DeleteAsJsonAsync<StockTransactionCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockTransactionCart>> GetUpdatedPrices(Guid cartId)
	{
		return _client.GetAsJsonAsync<StockTransactionCart>($"{cartId}/updatedPrices");
	}

	public Task<InStoreApiResponse<StockTransactionCart>> PauseStockTransaction(Guid cartId)
	{
		// The empty anonymous object serializes to {}, so a JSON body and Content-Type are still
		// sent; null would send none.
		return _client.PostAsJsonAsync<StockTransactionCart>($"{cartId}/pause", new {});
	}

	public Task<InStoreApiResponse<StockTransactionCart>> ResumeStockTransaction(Guid cartId)
	{
		return _client.PostAsJsonAsync<StockTransactionCart>($"{cartId}/resume", new {});
	}
}
