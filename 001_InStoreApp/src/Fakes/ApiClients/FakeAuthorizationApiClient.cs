using InStoreBackend.Client.AuthorizationApi;
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Fakes.ApiClients;

/// <summary>
/// FakeAuthorizationApiClient class that implements the IAuthorizationApiClient interface. 
/// </summary>
public class FakeAuthorizationApiClient : IAuthorizationApiClient
{
    private const string CorrelationId = "12345";

    /// <summary>
    /// GetUserAccess method with the <see cref="InStoreApiResponse{T}"/> as return type.
    /// </summary>
    /// <returns><see cref="UserAccess"/>.</returns>
    public Task<InStoreApiResponse<UserAccess>> GetUserAccess(CancellationToken cancellationToken = default)
    {
        return Task.Run(async () =>
        {
            // If the token is cancelled, the delay throws and the returned task is cancelled.
            await Task.Delay(100, cancellationToken); // Simulate some delay

            var userAccess = new UserAccess
            {
                AccessibleStores = FakeStoreApiClient.FakeStoreModels
            };

            // Return a new InStoreApiResponse with the userAccess object
            return new InStoreApiResponse<UserAccess>(CorrelationId, userAccess);
        });
    }
}
