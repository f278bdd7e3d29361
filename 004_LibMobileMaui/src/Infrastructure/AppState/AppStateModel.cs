/*
 * Holds one shared state object and announces changes both as a .NET event and as an Rx
 * observable. Set, Reset and Update route every change through InnerUpdate, which under a lock
 * records the previous state, applies the change and raises OnStateChanged. Update changes the
 * existing object in place, so it needs a state already supplied by the constructor, Set or Reset,
 * and otherwise throws. StateChanged wraps the same event.
 */
using System.Reactive.Linq;

namespace LibMobileMaui.Infrastructure.AppState;

public class AppStateModel<T> : IAppStateModel<T> where T : class
{
    /// <summary>
    /// Replaced on each InnerUpdate; StateChanged uses it as the initial value it replays.
    /// </summary>
    private StateChangedEventArgs<T> _eventArgs;
    private readonly Lock _stateLock = new();
    private T? _state;

    #region Constructors

    public AppStateModel()
    {
        _eventArgs = new StateChangedEventArgs<T>(_state);
    }

    public AppStateModel(T state)
    {
        _state = state;
        _eventArgs = new StateChangedEventArgs<T>(state);
    }

    #endregion Constructors

    #region Public Properties

    public virtual T? State
    {
        get => _state;
        set => Set(value);
    }

    #endregion Public Properties

    #region Public Methods

    public virtual void Set(T? newState, string? actionName = null)
    {
        InnerUpdate(() => { _state = newState; }, actionName);

        // triggering this event in usual way so it will always last among event listeners
        OnStateChanged?.Invoke(this, _eventArgs);
    }

    public virtual void Update(string? actionName, params Action<T>[] actions)
    {
        if (_state == null)
        {
            throw new InvalidOperationException(
                "Unable to update the state before initializing it first.");
        }

        // Actions run in order on the same instance, so PreviousState and State in the raised args
        // refer to one object.
        InnerUpdate(() => { foreach (var a in actions) a(_state); }, actionName);
    }

    public virtual void Update(params Action<T>[] actions)
    {
        if (_state == null)
        {
            throw new InvalidOperationException(
                "Unable to update the state before initializing it first.");
        }

        InnerUpdate(() => { foreach (var a in actions) a(_state); });

        // triggering this event in usual way so it will always last among event listeners
        OnStateChanged?.Invoke(this, _eventArgs);
    }

    public virtual void Reset(T? newState = null)
    {
        InnerUpdate(() => { _state = newState; });

        // triggering this event in usual way so it will always last among event listeners
        OnStateChanged?.Invoke(this, _eventArgs);
    }

    #endregion Public Methods

    #region Event Handlers

    public event EventHandler<StateChangedEventArgs<T>>? OnStateChanged;

    #endregion Event Handlers

    #region Private Methods

    private void InnerUpdate(Action action, string? actionName = null)
    {
        using (_stateLock.EnterScope())
        {
            // PreviousState is captured before the action runs: for Set and Reset it keeps the old
            // reference, for Update it is the object that is then changed.
            _eventArgs = new StateChangedEventArgs<T>(_state, actionName) { PreviousState = _state };

            action();

            _eventArgs.State = _state!;
            OnStateChanged?.Invoke(this, _eventArgs);
        }
    }

    #endregion Private Methods

    #region Observable

    /// <summary>
    /// Each read builds a new pipeline; Publish seeds it with the args current at that read, and
    /// RefCount subscribes to the event only while at least one observer remains.
    /// </summary>
    public IObservable<StateChangedEventArgs<T>> StateChanged =>
        Observable.FromEventPattern<EventHandler<StateChangedEventArgs<T>>, StateChangedEventArgs<T>>(
                h => OnStateChanged += h, h => OnStateChanged -= h)
            .Select(x => x.EventArgs)
            .Publish(_eventArgs)
            .RefCount();

    #endregion Observable
}
