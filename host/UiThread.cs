// Stands in for the phone's main (UI) thread and MAUI's dispatcher: one thread runs every UI
// action in turn; awaits on it come back to it.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace InStore.Host;

/// <summary>
/// Runs queued actions one after another on a single background thread named "UI", serving as that
/// thread's SynchronizationContext and as a MAUI dispatcher, so awaits inside posted actions resume
/// on the same thread. Post marks each item as work or not; Loop counts work in progress and stamps
/// when work last happened, and IsQuiet reads both to tell when UI activity has settled. Timer
/// ticks are posted as non-work, so a repeating timer alone does not keep IsQuiet false.
/// </summary>
public sealed class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    private readonly BlockingCollection<(Action Action, bool IsWork)> _queue = new();
    private readonly Thread _thread;
    /// <summary>
    /// Number of work items executing now; only the loop thread changes it, but other threads read
    /// it, hence the Interlocked and Volatile calls.
    /// </summary>
    private int _running;
    /// <summary>
    /// Starts at construction, so IsQuiet(500 ms) stays false for the first 500 ms even with an
    /// empty queue.
    /// </summary>
    private long _lastWork = Environment.TickCount64;

    public UiThread()
    {
        _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        _thread.Start();
    }

    public bool IsCurrent => Thread.CurrentThread == _thread;

    /// <summary>True when no UI work has run or waited for the given time.</summary>
    public bool IsQuiet(TimeSpan quiet) =>
        _queue.Count == 0 && Volatile.Read(ref _running) == 0 &&
        Environment.TickCount64 - Interlocked.Read(ref _lastWork) >= quiet.TotalMilliseconds;

    public void Post(Action action, bool isWork = true)
    {
        if (isWork) Interlocked.Exchange(ref _lastWork, Environment.TickCount64);
        _queue.Add((action, isWork));
    }

    public Task Run(Func<Task> work)
    {
        // Keeps code awaiting the returned task from running inline on the UI thread inside
        // SetResult.
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        Post(async () =>
        {
            // The posted lambda is async void: at the first await control returns to Loop, and the
            // rest comes back as separate posted items, so _running covers only each synchronous
            // slice.
            try { await work(); done.SetResult(); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task;
    }

    private void Loop()
    {
        // Makes awaits in posted actions queue their continuations here.
        SetSynchronizationContext(this);
        foreach (var (action, isWork) in _queue.GetConsumingEnumerable())
        {
            if (isWork) Interlocked.Increment(ref _running);
            // A failure is logged and the loop goes on with the next item.
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine($"! {e.GetType().Name}: {e.Message}"); }
            finally
            {
                if (isWork)
                {
                    Interlocked.Exchange(ref _lastWork, Environment.TickCount64);
                    Interlocked.Decrement(ref _running);
                }
            }
        }
    }

    public override void Post(SendOrPostCallback d, object? state) => Post(() => d(state));

    public override void Send(SendOrPostCallback d, object? state)
    {
        // Running inline on the UI thread avoids waiting on its own queue forever.
        if (IsCurrent) { d(state); return; }
        using var done = new ManualResetEventSlim();
        Post(() => { try { d(state); } finally { done.Set(); } });
        done.Wait();
    }

    /// <summary>
    /// Every copy shares this one queue.
    /// </summary>
    public override SynchronizationContext CreateCopy() => this;

    public bool IsDispatchRequired => !IsCurrent;

    public bool Dispatch(Action action)
    {
        Post(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        // Nothing is recorded during the delay; the action counts as work only once posted.
        _ = Task.Delay(delay).ContinueWith(_ => Post(action), TaskScheduler.Default);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new Timer(this);

    public IDispatcher? GetForCurrentThread() => this;

    private sealed class Timer(UiThread ui) : IDispatcherTimer
    {
        private System.Threading.Timer? _timer;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;

        public void Start()
        {
            Stop();
            // Interval and IsRepeating are read here, so later changes apply at the next Start.
            _timer = new System.Threading.Timer(_ => ui.Post(() =>
            {
                // A one-shot timer stops before firing, so IsRunning is already false inside Tick
                // handlers.
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }, isWork: false), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
