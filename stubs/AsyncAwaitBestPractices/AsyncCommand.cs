// Stand-in for the AsyncAwaitBestPractices package (not served here): only the members this project calls.
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM;

/// <summary>A command that runs an async delegate; Execute starts it and hands failures to SafeFireAndForget.</summary>
public class AsyncCommand : IAsyncCommand
{
    private readonly Func<Task> _execute;
    private readonly Func<object?, bool>? _canExecute;

    public AsyncCommand(Func<Task> execute, Func<object?, bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler? CanExecuteChanged;

    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

    public Task ExecuteAsync() => _execute();

    public void Execute(object? parameter) => ExecuteAsync().SafeFireAndForget();

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
}

/// <summary>A command that runs an async delegate taking a parameter of type T.</summary>
public class AsyncCommand<T> : ICommand
{
    private readonly Func<T, Task> _execute;
    private readonly Func<object?, bool>? _canExecute;

    public AsyncCommand(Func<T, Task> execute, Func<object?, bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public event EventHandler? CanExecuteChanged;

    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;

    public Task ExecuteAsync(T parameter) => _execute(parameter);

    public void Execute(object? parameter) => ExecuteAsync(ToParameter(parameter)).SafeFireAndForget();

    public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

    private static T ToParameter(object? parameter) => parameter switch
    {
        T value => value,
        null => default!,
        _ => throw new ArgumentException(
            $"{nameof(AsyncCommand<T>)} expects a parameter of type {typeof(T).FullName}, got {parameter.GetType().FullName}.",
            nameof(parameter))
    };
}
