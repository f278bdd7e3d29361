/*
 * Forwards main-thread checks and async dispatch to MAUI's MainThread through IMainThreadProvider.
 */
namespace InStoreApp.Infrastructure.Providers;

public class MainThreadProvider : IMainThreadProvider
{
    public bool IsMainThread => MainThread.IsMainThread;

    public Task InvokeOnMainThreadAsync(Func<Task> func)
    {
        return MainThread.InvokeOnMainThreadAsync(func);
    }
}
