/*
 * Maps each shelf-location call onto a path under api/shelfLocation/ of a shared RestClient, with
 * the store number before any other argument in every path.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ShelfLocations;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace InStoreBackend.Client.ShelfLocationApi;

public class ShelfLocationApiClient : IShelfLocationApiClient
{
	private readonly RestClient _client;

	public ShelfLocationApiClient(HttpClient httpClient)
	{
		_client = new RestClient(httpClient, "api/shelfLocation/");
	}

	public Task<InStoreApiResponse<List<ShelfLocation>>> GetShelfLocation(long itemId, int storeNo)
	{
		// Arguments swap order here: GetShelfLocation(42, 7) requests GetShelfLocation/7/42.
		return _client.GetAsJsonAsync<List<ShelfLocation>>($"GetShelfLocation/{storeNo}/{itemId}");
	}

	public Task<InStoreApiResponse<List<ShelfLocation>>> SearchShelfLocation(string shelfNumber, int storeNo)
	{
		return _client.GetAsJsonAsync<List<ShelfLocation>>($"SearchShelfLocations/{storeNo}/{shelfNumber}");
	}

	public Task<InStoreApiResponse<List<ShelfLocation>>> AddItemShelfLink(AddItemShelfLinkRequest request, int storeNo)
	{
		return _client.PostAsJsonAsync<List<ShelfLocation>>($"items/{storeNo}", request);
	}

	public Task<InStoreApiResponse<List<ShelfLocation>>> RemoveItemShelfLink(RemoveItemShelfLinkRequest request,
		int storeNo)
	{
		// Removal sends its request as a JSON body on DELETE, to the same path that adding posts
		// to.
		return _client.DeleteAsJsonAsync<List<ShelfLocation>>($"items/{storeNo}", request);
	}

	public Task<InStoreApiResponse<List<ShelfLocation>>> SetMainShelf(SetMainShelfRequest request, int storeNo)
	{
		// Setting the main shelf uses POST on a sub-path of the same items path.
		return _client.PostAsJsonAsync<List<ShelfLocation>>($"items/{storeNo}/setMainShelf", request);
	}
}
