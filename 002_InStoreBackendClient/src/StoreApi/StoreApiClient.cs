/*
 * Maps store lookups onto paths under api/stores/; GetStores alone builds a query string instead
 * of a path.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.StoreApi;

public class StoreApiClient : IStoreApiClient
{
	private readonly RestClient _client;

	public StoreApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "api/stores/");
	}

	public Task<InStoreApiResponse<StoreInfo>> GetStoreById(int id)
	{
		return _client.GetAsJsonAsync<StoreInfo>($"{id}");
	}

	public Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetStoreInfo(StoreInfoRequest requestModel)
	{
		return _client.PostAsJsonAsync<IEnumerable<StoreInfo>>("getbystorenumbers", requestModel);
	}

	public Task<InStoreApiResponse<StoreInfo>> GetStoreInfoByExternalNumber(string externalStoreNumber)
	{
		return _client.GetAsJsonAsync<StoreInfo>($"byexternalnumber/{externalStoreNumber}");
	}

	/// <summary>
	/// Zero, negative and blank arguments are left out: GetStores(10, 0, "x") requests
	/// ?$top=10&amp;$filter=x, which resolves against the base to
	/// api/stores/?$top=10&amp;$filter=x.
	/// </summary>
	public Task<InStoreApiResponse<List<StoreInfo>>> GetStores(int top = 0, int skip = 0, string filter = null)
	{
		List<string> options = new();

		if (top > 0)
		{
			options.Add($"$top={top}");
		}

		if (skip > 0)
		{
			options.Add($"$skip={skip}");
		}

		if (!string.IsNullOrWhiteSpace(filter))
		{
			// The filter text is placed in the query as given.
			options.Add($"$filter={filter}");
		}

		string request = "";

		if (options.Count > 0)
		{
			request = "?" + string.Join('&', options);
		}

		// With no options the empty string requests api/stores/ itself.
		return _client.GetAsJsonAsync<List<StoreInfo>>(request);
	}

	public Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetAllStores() => _client.GetAsJsonAsync<IEnumerable<StoreInfo>>("all");
}
