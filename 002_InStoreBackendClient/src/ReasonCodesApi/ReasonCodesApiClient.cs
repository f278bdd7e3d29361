/*
 * Fetches the reason codes for a transaction type from "api/reasoncodes/", optionally narrowed to
 * one reason code type.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Client.ReasonCodesApi;

public class ReasonCodesApiClient : IReasonCodesApiClient
{
    private readonly RestClient _restClient;

    public ReasonCodesApiClient(HttpClient httpClient)
    {
        _restClient = new RestClient(httpClient, "api/reasoncodes/");
    }

    public Task<InStoreApiResponse<IEnumerable<ReasonCode>>> GetReasonCodesByTransactionType(
        TransactionType transactionType, ReasonCodeType? reasonCodeType = null)
    {
        // Enums are formatted by member name, or by number if the value is undefined. A null
        // reasonCodeType becomes an empty string, leaving a trailing slash in the path.
        var url = $"{transactionType}/{reasonCodeType}";
        return _restClient.GetAsJsonAsync<IEnumerable<ReasonCode>>(url);
    }
}
