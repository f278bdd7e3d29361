/*
 * Loads store configuration by store number, and fetches, exposes and saves the per-user
 * configuration; saving returns the resulting UserConfiguration.
 */
namespace InStoreApp.Services.Configuration;

using InStoreBackend.Contracts.Configuration;

public interface IConfigurationService
{
    Task<bool> GetConfiguration(int storeNo);
}

public interface IUserConfigurationService
{
    UserConfiguration UserConfiguration { get; }

    Task FetchConfiguration();

    Task<UserConfiguration> SaveUserConfiguration(UserConfiguration config);
}
