namespace LibMobileMaui.Infrastructure.AppState;

/// <summary>
/// One piece of app state whose changes can be listened to.
/// </summary>
public interface IAppStateModel<T> where T : class
{
    T? State { get; }

    void Set(T? newState, string? actionName = null);

    void Reset(T? newState = null);

    IObservable<StateChangedEventArgs<T>> StateChanged { get; }
}
