using InStoreApp.Infrastructure.AppStorage;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Services.Authentication;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using Microsoft.Extensions.Caching.Memory;
using LibMobileMaui.Infrastructure.AppStorage;
namespace InStoreApp.Fakes.Services;

/// <summary>
/// Spoofing the login process to avoid getting access lock while developing and testing.
/// </summary>
internal class FakeAuthenticationService : IAuthenticationService
{
    private readonly IAppSecureStorage _appSecureStorage;
    private readonly IAppStorage _appStorage;
    private readonly IMemoryCache _memoryCache;
    /// <summary>
    /// This flag is static, so the logged-in state is shared across all instances of the service.
    /// </summary>
    private static bool _isLogged;

    /// <summary>
    /// To be able to simulate the authentication process.
    /// </summary>
    /// <param name="appSecureStorage">For storing sensitive data.</param>
    /// <param name="appStorage">For storing regular data.</param>
    /// <param name="memoryCache">Cache that is cleared on log out.</param>
    public FakeAuthenticationService(IAppSecureStorage appSecureStorage, IAppStorage appStorage, IMemoryCache memoryCache)
    {
        _appSecureStorage = appSecureStorage;
        _appStorage = appStorage;
        _memoryCache = memoryCache;
    }

    /// <summary>
    /// Simulates logging in to the app without contacting the identity provider.
    /// </summary>
    /// <param name="options">
    /// Provides all the necessary ingredients based on the login method, for the OpenIDConnect client.
    /// </param>
    /// <returns>Returns true if user is successfully logged in.</returns>
    public Task<bool> Login(IAuthenticationOptions options)
    {
        _isLogged = true;

        return Task.FromResult(_isLogged);
    }

    /// <summary>
    /// Simulates logging out the user.
    /// </summary>
    /// <returns>Returns true if user is successfully logged out.</returns>
    public Task<bool> LogOut()
    {
        // Logging out while not logged in touches no storage but still reports success.
        if (_isLogged)
        {
            _appSecureStorage.Clear();
            // Only the user configuration is removed from regular storage, so items such as the
            // tenant id and language survive.
            _appStorage.Remove(AppStorageKeys.UserConfiguration);

            // Clear exists only on the concrete MemoryCache, so other IMemoryCache implementations
            // are left as they are.
            if (_memoryCache is MemoryCache memoryCache)
            {
                memoryCache.Clear();
            }

            _isLogged = false;
        }

        return Task.FromResult(true);
    }

    /// <summary>
    /// Checking if user is logged in.
    /// </summary>
    /// <returns>Returns true if user is Authenticated.</returns>
    public Task<bool> IsUserLoggedIn()
    {
        return Task.FromResult(_isLogged);
    }
    /// <summary>
    /// Logs out the user without any confirmation and clears all stored data.
    /// </summary>
    public void SimpleLogOut()
    {
        // Unlike LogOut, this clears all regular storage but leaves the memory cache untouched.
        if (_isLogged)
        {
            _appSecureStorage.Clear();
            _appStorage.Clear();

            _isLogged = false;
        }
    }
}
