#if ANDROID
using Android.Runtime;
#endif

namespace InStoreApp.Infrastructure;

public static class MauiExceptions
{
    public static event UnhandledExceptionEventHandler UnhandledException;

    /// <summary>
    /// Handlers are hooked once, the first time any member of this class is touched, so subscribe
    /// early to catch startup failures.
    /// </summary>
    static MauiExceptions()
    {
        // Catch all unhandled exceptions on all threads
        AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
        {
            UnhandledException?.Invoke(sender, args);
        };
#if ANDROID
        // Catch exceptions for Android that is throwned out from the event handler
        AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) => {
            // Android exceptions with no sender are not forwarded; the raised args always report
            // the exception as terminating.
            if (sender != null)
            {
                UnhandledException?.Invoke(sender, new UnhandledExceptionEventArgs(args.Exception, isTerminating: true));
            }
        };
#endif
    }
}
