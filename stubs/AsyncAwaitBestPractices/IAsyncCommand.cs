// Stand-in for the AsyncAwaitBestPractices package (not served here): only the members this project calls.
using System.Windows.Input;

namespace AsyncAwaitBestPractices.MVVM;

public interface IAsyncCommand : ICommand
{
    Task ExecuteAsync();

    void RaiseCanExecuteChanged();
}
