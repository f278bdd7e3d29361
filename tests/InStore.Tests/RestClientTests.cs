/*
 * Runs the InStore REST clients against LoopbackServer so that each request crosses real HTTP. One
 * test checks that a 200 JSON body becomes the response value and that the request path is built
 * on the client's base address. The other checks how a 404 body maps to an error code.
 */
using System.Net;
using InStoreBackend.Client;
using InStoreBackend.Client.StockInfoApi;
using InStoreBackend.Contracts.Api;

namespace InStore.Tests;

public class RestClientTests
{
    [Fact]
    public async Task Success_body_becomes_the_value_and_path_is_resolved_from_the_base()
    {
        string? path = null;
        using var server = new LoopbackServer(request =>
        {
            // The handler runs on the server's task, but it sets path before answering, so path is
            // filled by the time the awaited call returns.
            path = request.Url!.AbsolutePath;
            return (200, """{"stock":12.5,"availableStock":10,"seasonalStorage":1}""");
        });

        var response = await new StockInfoApiClient(server.CreateClient()).GetStockInfoForItem(7, 42);

        Assert.True(response.IsSuccess);
        Assert.Equal(12.5m, response.Value.Stock);
        Assert.Equal(10m, response.Value.AvailableStock);
        Assert.Equal("/api/stock/foriteminstore/7/42", path);
    }

    /// <summary>
    /// Only a JSON number in InStoreErrorCode gives the specific code, for example 13 gives
    /// ItemNotFound. The string "13", a missing property and a body that isn't JSON all give
    /// GenericError. The HTTP status stays 404 in every case.
    /// </summary>
    [Theory]
    [InlineData("""{"title":"Not found","status":404,"InStoreErrorCode":13}""", InStoreApiErrorCode.ItemNotFound)]
    [InlineData("""{"title":"Not found","status":404,"InStoreErrorCode":"13"}""", InStoreApiErrorCode.GenericError)]
    [InlineData("""{"title":"Not found","status":404}""", InStoreApiErrorCode.GenericError)]
    [InlineData("not json", InStoreApiErrorCode.GenericError)]
    public async Task Problem_response_becomes_an_error_with_the_numeric_code_only(string body, InStoreApiErrorCode expected)
    {
        using var server = new LoopbackServer(_ => (404, body));
        var client = new RestClient(server.CreateClient(), "api/items/");

        var response = await client.GetAsJsonAsync<object>("getSimpleItem/123");

        Assert.False(response.IsSuccess);
        Assert.Equal(expected, response.Error!.Code);
        Assert.Equal(HttpStatusCode.NotFound, response.Error.HttpStatusCode);
    }
}
