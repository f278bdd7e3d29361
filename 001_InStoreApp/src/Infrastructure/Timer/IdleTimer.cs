/*
 * Wraps a System.Timers.Timer that fires after a set number of minutes. Init creates a stopped
 * timer and must come first: before it every member does nothing, and Elapsed handlers added
 * earlier are dropped.
 */
using System.Timers;

namespace InStoreApp.Infrastructure.Timer;

using Timer = System.Timers.Timer;

public sealed class IdleTimer : IIdleTimer
{
    private Timer? _timer;

    public void Init(int timeoutMinutes)
    {
        _timer = new Timer(TimeSpan.FromMinutes(timeoutMinutes));
    }

    public event ElapsedEventHandler? Elapsed
    {
        add
        {   
            if (_timer != null)
            {
                _timer.Elapsed += value;
            }
        }
        remove
        {   
            if (_timer != null)
            {
                _timer.Elapsed -= value;
            }
        }
    }

    /// <summary>
    /// Stopping then starting restarts the full interval, e.g. 5 minutes counting again from now.
    /// </summary>
    public void Reset()
    {
        _timer?.Stop();
        _timer?.Start();
    }

    public void Stop()
    {
        _timer?.Stop();
    }

    public void Start()
    {
        _timer?.Start();
    }

    public void Dispose()
    {
        _timer?.Dispose();
    }
}
