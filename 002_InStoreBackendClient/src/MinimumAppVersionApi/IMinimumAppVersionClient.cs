/*
 * One asynchronous member returns the minimum app version as a plain, unwrapped string.
 */
namespace InStoreBackend.Client.MinimumAppVersionApi;

public interface IMinimumAppVersionClient
{
    Task<string> MinimumAppVersion();
}
