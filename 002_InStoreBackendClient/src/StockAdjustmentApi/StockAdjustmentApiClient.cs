/*
 * Maps each stock-adjustment cart operation onto a path under api/stockAdjustment/ of a shared
 * RestClient, with the cart id as the first path segment. Line operations share the {cartId}/items
 * path and differ only by HTTP verb: POST adds, PUT updates, DELETE removes.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockAdjustment;
using InStoreBackend.Contracts.StockAdjustment.Requests;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StockAdjustmentApi;

public class StockAdjustmentApiClient : IStockAdjustmentApiClient
{
	private readonly RestClient _client;

	public StockAdjustmentApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "api/stockAdjustment/");
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> CreateStockAdjustment(
		CreateStockAdjustmentRequest request)
	{
		// Creation posts straight to api/stockAdjustment/ itself, since no relative path is given.
		return _client.PostAsJsonAsync<StockAdjustmentCart>(request);
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> GetStockAdjustment(Guid cartId)
	{
		// The Guid uses its default text form, 32 hex digits in hyphenated groups, as the whole
		// relative path.
		return _client.GetAsJsonAsync<StockAdjustmentCart>($"{cartId}");
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> SubmitStockAdjustment(Guid cartId,
		SubmitStockAdjustmentRequest submitStockAdjustmentRequest)
	{
		return _client.PostAsJsonAsync<StockAdjustmentCart>($"{cartId}/submit",
			submitStockAdjustmentRequest);
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> DeleteStockAdjustment(Guid cartId)
	{
		// No content is passed, so this DELETE carries no body, unlike the line removal below.
		return _client.DeleteAsJsonAsync<StockAdjustmentCart>($"{cartId}");
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> AddItemToStockAdjustment(Guid cartId,
		AddItemToStockAdjustmentRequest request)
	{
		return _client.PostAsJsonAsync<StockAdjustmentCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> UpdateStockAdjustmentCartLine(Guid cartId,
		UpdateStockAdjustmentCartLineRequest request)
	{
		return _client.PutAsJsonAsync<StockAdjustmentCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> RemoveItemFromStockAdjustment(Guid cartId,
		RemoveItemFromStockAdjustmentRequest request)
	{
		return _client.DeleteAsJsonAsync<StockAdjustmentCart>($"{cartId}/items", request);
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> GetUpdatedPrices(Guid cartId)
	{
		return _client.GetAsJsonAsync<StockAdjustmentCart>($"{cartId}/updatedPrices");
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> PauseStockAdjustment(Guid cartId)
	{
		// The empty anonymous object serializes to {}, so a JSON body and Content-Type are still
		// sent; null would send none.
		return _client.PostAsJsonAsync<StockAdjustmentCart>($"{cartId}/pause", new { });
	}

	public Task<InStoreApiResponse<StockAdjustmentCart>> ResumeStockAdjustment(Guid cartId)
	{
		return _client.PostAsJsonAsync<StockAdjustmentCart>($"{cartId}/resume", new { });
	}
}
