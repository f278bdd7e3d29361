/*
 * Carries the previous and new state; ActionName is fixed at construction, while both states can
 * be reassigned.
 */
namespace LibMobileMaui.Infrastructure.AppState;

public class StateChangedEventArgs<T> : EventArgs
{
    public T? PreviousState { get; set; }
    public T? State { get; set; }
    public string? ActionName { get; }
    public StateChangedEventArgs(T? state, string? actionName = null)
    {
        State = state;
        ActionName = actionName;
    }
}
