/*
 * Serves a fixed in-memory list of five stores through IStoreApiClient, so callers get canned
 * store data instead of a backend response. Each method does its work inside Task.Run, waits 500
 * or 1000 ms, and wraps its result in an InStoreApiResponse that carries the same correlation id.
 * No method changes the list, so calls share no mutable state and can come in any order.
 */
using InStoreBackend.Client.StoreApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;

namespace InStoreApp.Fakes.ApiClients;

public class FakeStoreApiClient : IStoreApiClient
{
    /// <summary>
    /// Every response carries this same correlation id, so it cannot be used to tell calls apart.
    /// </summary>
    private const string CorrelationId = "12345";
    /// <summary>
    /// ExternalNumber runs opposite to StoreNo, so store 1 has external number "9" and store 5 has
    /// "5".
    /// </summary>
    internal static readonly IEnumerable<StoreInfo> FakeStoreModels =
    [
        new StoreInfo
        {
            ExternalName = "Store 1 external name", GlobalLocationNumber = "123456789", ExternalNumber = "9",
            IsActive = true, Name = "Store 1 name", StoreNo = 1,
        },
        new StoreInfo
        {
            ExternalName = "Store 2 external name",
            GlobalLocationNumber = "23456789", ExternalNumber = "8", IsActive = true, Name = "Store 2 name",
            StoreNo = 2,
        },
        new StoreInfo
        {
            ExternalName = "Store 3 external name",
            GlobalLocationNumber = "3456789", ExternalNumber = "7", IsActive = true, Name = "Store 3 name",
            StoreNo = 3,
        },
        new StoreInfo
        {
            ExternalName = "Store 4 external name",
            GlobalLocationNumber = "456789", ExternalNumber = "6", IsActive = true, Name = "Store 4 name",
            StoreNo = 4,
        },
        new StoreInfo
        {
            ExternalName = "Store 5 external name",
            GlobalLocationNumber = "56789", ExternalNumber = "5", IsActive = true, Name = "Store 5 name",
            StoreNo = 5,
        }
    ];

    public async Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetStoreInfo(StoreInfoRequest requestModel)
    {
        return await Task.Run(async () =>
        {
            await Task.Delay(500);

            // Results keep list order, and unknown store numbers are just left out, so numbers 5,
            // 1 and 42 give stores 1 and 5. Where is lazy, so the filter actually runs when the
            // caller enumerates the result.
            var stores = FakeStoreModels.Where(sm => requestModel.StoreNumbers.Contains(sm.StoreNo));
            
            return new InStoreApiResponse<IEnumerable<StoreInfo>>(CorrelationId, stores);
        });
    }

    public Task<InStoreApiResponse<StoreInfo>> GetStoreInfoByExternalNumber(string externalStoreNumber)
    {
        return Task.Run(async () =>
        {
            await Task.Delay(500);

            // The match is ordinal and ignores case, so "7" gives store 3. An unknown number gives
            // a response with a null store rather than an error.
            var stores = FakeStoreModels.FirstOrDefault(sm => string.Equals(sm.ExternalNumber, externalStoreNumber, StringComparison.OrdinalIgnoreCase));

            return new InStoreApiResponse<StoreInfo>(CorrelationId, stores);
        });
    }

    public async Task<InStoreApiResponse<IEnumerable<StoreInfo>>> GetAllStores()
    {
        return await Task.Run(async () =>
        {
            await Task.Delay(1000);

            return new InStoreApiResponse<IEnumerable<StoreInfo>>(CorrelationId, FakeStoreModels);
        });
    }

    public async Task<InStoreApiResponse<StoreInfo>> GetStoreById(int id)
    {
        return await Task.Run(async () =>
        {
            await Task.Delay(1000);

            // The id is never read, so every id gets store 1.
            return new InStoreApiResponse<StoreInfo>(CorrelationId, FakeStoreModels.FirstOrDefault());
        });
    }


    public async Task<InStoreApiResponse<List<StoreInfo>>> GetStores(int top = 0, int skip = 0, string filter = null)
    {
        // Because the method is async, this exception ends up in the returned task instead of
        // being thrown at the call.
        if (filter != null)
        {
            throw new NotSupportedException(
                "Filter is not supported for fake implementation of GetStores - implement it properly or change as needed");
        }

        return await Task.Run(async () =>
        {
            await Task.Delay(1000);

            // skip stores are skipped and top come back, where top 0 (the default) means no limit,
            // as the real client then sends no $top: skip 1, top 2 gives stores 2 and 3.
            var stores = FakeStoreModels.Skip(skip).Take(top > 0 ? top : int.MaxValue).ToList();

            return new InStoreApiResponse<List<StoreInfo>>(CorrelationId, stores);
        });
    }
}
