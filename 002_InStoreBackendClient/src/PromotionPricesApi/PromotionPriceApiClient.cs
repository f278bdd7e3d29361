/*
 * Fetches promotion details for one item in one store from "api/promotionprice/".
 */
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Client.PromotionPricesApi
{
    public class PromotionPriceApiClient : IPromotionPriceApiClient
    {

        private readonly RestClient _client;

        public PromotionPriceApiClient(HttpClient httpClient)
        {
            _client = new RestClient(httpClient, "api/promotionprice/");
        }
        public Task<InStoreApiResponse<ItemPromotionDetails>> GetPromotionPriceOfItem(long itemId ,int storeNo)
        {
            // The item id comes first and the store number second, the opposite of the path order
            // in PriceInfoApiClient.
            return _client.GetAsJsonAsync<ItemPromotionDetails>($"{itemId}/{storeNo}");
        }
    }
}
