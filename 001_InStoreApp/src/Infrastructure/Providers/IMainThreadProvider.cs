namespace InStoreApp.Infrastructure.Providers;

/// <summary>
/// Represents a service that manages UI elements on the main thread.
/// </summary>
public interface IMainThreadProvider
{
    /// <summary>
    /// Lets a caller test the current thread before choosing to dispatch.
    /// </summary>
    bool IsMainThread { get; }

    Task InvokeOnMainThreadAsync(Func<Task> func);
}
