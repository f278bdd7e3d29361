/*
 * Reads the list of storages and the details of one storage for the store currently held in
 * _appState. Both calls go through HandleApiCall, so a failure is logged, shown as a popup and
 * returned as null.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreBackend.Client.StorageApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Storages.Request;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Services.StorageTransaction.Storage;

public class StorageService : InStoreApiService, IStorageService
{
    private IStorageApiClient _storageApiClient;
    private IAppState _appState;
    public StorageService(IStorageApiClient storageApiClient, IAppState appState, IErrorPopupManager errorPopupManager, ILogger<StorageService> logger) : base(errorPopupManager, logger)
    {
        _storageApiClient = storageApiClient;
        _appState = appState;
    }

    public async Task<List<InStoreBackend.Contracts.Storages.Storage>?> GetStorages(IEnumerable<StorageCategory> categories)
    {
        // The categories are materialized into a list for the request. A successful result is
        // copied into a List, and null is passed through when the call failed. CurrentStore.State
        // must be set.
        var storages = await HandleApiCall(() => _storageApiClient.GetStorages(_appState.CurrentStore.State!.StoreNumber, new GetStoragesRequest(categories.ToList())));
        return storages?.ToList();
    }

    public async Task<StorageDetails?> GetStorageDetails(int storageId)
    {
        return await HandleApiCall(() => _storageApiClient.GetStorageDetails(_appState.CurrentStore.State!.StoreNumber, storageId));
    }
}
