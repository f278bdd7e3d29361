using InStoreApp.Infrastructure.SecureStorage;
using LibMobileMaui.Infrastructure.AppSecureStorage;
using Microsoft.Extensions.DependencyInjection;

namespace InStoreApp.Infrastructure.Authentication.Options;

/// <summary>
/// Resolves IAuthenticationOptions as keyed services, so each AuthenticationMethod value must be
/// registered under its own key.
/// </summary>
public class KeyedAuthenticationOptionsFactory : IAuthenticationOptionsFactory
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IAppSecureStorage _secureStorage;

    public KeyedAuthenticationOptionsFactory(IServiceProvider serviceProvider, IAppSecureStorage secureStorage)
    {
        _serviceProvider = serviceProvider;
        _secureStorage = secureStorage;
    }

    /// <summary>
    /// Generating the instance of <see cref="IAuthenticationOptions"/>.
    /// </summary>
    /// <param name="method">Authentication method.</param>
    public IAuthenticationOptions Create(AuthenticationMethod method)
    {
        // This throws when no service is registered for the given method.
        return _serviceProvider.GetRequiredKeyedService<IAuthenticationOptions>(method);
    }

    /// <summary>
    /// Generating the instance of <see cref="IAuthenticationOptions"/> from saved <see cref="AuthenticationMethod"/> in secure storage.
    /// </summary>
    /// <returns>
    /// Can return null if the <see cref="AuthenticationMethod"/> is not saved in secure storage.
    /// </returns>
    public async Task<IAuthenticationOptions?> CreateFromSavedAuthenticationMethod()
    {
        string? savedAuthenticationMethod = await _secureStorage.Get(AppSecureStorageKeys.AuthenticationMethod);

        // A null, empty or unrecognised stored value fails to parse, so the caller gets null and
        // no exception. Enum.TryParse also accepts numeric strings.
        if (Enum.TryParse(savedAuthenticationMethod, out AuthenticationMethod authenticationMethod))
            return Create(authenticationMethod);

        return null;
    }
}
