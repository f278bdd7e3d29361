// Stand-in for the AsyncAwaitBestPractices package (not served here): only the members this project calls.
namespace AsyncAwaitBestPractices;

public static class SafeFireAndForgetExtensions
{
    private static Action<Exception>? _defaultExceptionHandler;

    /// <summary>Handler used for every call that passes none of its own.</summary>
    public static void SetDefaultExceptionHandling(Action<Exception> onException) =>
        _defaultExceptionHandler = onException;

    /// <summary>Runs the task without awaiting it; an exception goes to onException, else to the default handler.</summary>
    public static async void SafeFireAndForget(this Task task, Action<Exception>? onException = null)
    {
        try
        {
            await task.ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            (onException ?? _defaultExceptionHandler)?.Invoke(exception);
        }
    }
}
