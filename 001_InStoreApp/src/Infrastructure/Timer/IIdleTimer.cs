/*
 * Idle timer contract: initialized with a timeout in minutes, then started, reset or stopped, and
 * it raises Elapsed.
 */
namespace InStoreApp.Infrastructure.Timer;

public interface IIdleTimer
{
    void Init(int timeoutMinutes);

    void Reset();

    void Stop();

    void Start();

    event System.Timers.ElapsedEventHandler Elapsed;
}
