/*
 * Declares the shelf-location calls, each scoped to a store number: lookup by item id, search by
 * shelf number, adding and removing an item's shelf link, and choosing a main shelf. Every call
 * answers with a list of ShelfLocation records wrapped in InStoreApiResponse.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.ShelfLocations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InStoreBackend.Client.ShelfLocationApi;

public interface IShelfLocationApiClient
{
	Task<InStoreApiResponse<List<ShelfLocation>>> GetShelfLocation(long itemId, int storeNo);
	Task<InStoreApiResponse<List<ShelfLocation>>> SearchShelfLocation(string shelfNumber, int storeNo);
	Task<InStoreApiResponse<List<ShelfLocation>>> AddItemShelfLink(AddItemShelfLinkRequest request, int storeNo);
	Task<InStoreApiResponse<List<ShelfLocation>>> RemoveItemShelfLink(RemoveItemShelfLinkRequest request, int storeNo);
	Task<InStoreApiResponse<List<ShelfLocation>>> SetMainShelf(SetMainShelfRequest request, int storeNo);
}
