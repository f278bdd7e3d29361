/*
 * Fetches one item's price information for one store from "api/price/".
 */
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Client.PriceInfoApi;

public class PriceInfoApiClient : IPriceInfoApiClient
{
    private readonly RestClient _client;

    public PriceInfoApiClient(HttpClient httpClient)
    {
        _client = new RestClient(httpClient, "api/price/");
    }
    public Task<InStoreApiResponse<PriceInfo>> GetPriceInfoForItemInStore(int storeNo, long itemId)
    {
        // The path is store number then item id, in the same order as the parameters.
        return _client.GetAsJsonAsync<PriceInfo>($"{storeNo}/{itemId}");
    }
}
