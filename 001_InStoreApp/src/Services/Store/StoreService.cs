/*
 * Loads every store from the backend and maps each one to a StoreModel. Unlike the services built
 * on HandleApiCall, it shows no popup and never returns null.
 */
using InStoreApp.Infrastructure.State;
using InStoreApp.Models;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Store;
using InStoreBackend.Client.StoreApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Stores;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace InStoreApp.Services.Store;

public class StoreService : IStoreService
{
    IStoreApiClient _storeApiClient;
    ILogger<StoreService> _logger;

    public StoreService(IStoreApiClient storeApiClient, ILogger<StoreService> logger)
    {
        _storeApiClient = storeApiClient;
        _logger = logger;
    }

    public async Task<List<StoreModel>> GetAllStores()
    {
        try
        {
            var storeResponse = await _storeApiClient.GetAllStores();
            // An empty list stands for "no stores", a null Value and a thrown exception alike;
            // only the exception is logged.
            return storeResponse.Value?.Select(StoreModel.FromBackendStoreInfo).ToList() ?? new List<StoreModel>();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Unable to get stores");
        }
        return new List<StoreModel>();
    }
}
