namespace LibMobileMaui.Infrastructure.PopupService;

/// <summary>
/// A popup view model whose caller awaits an answer: PushAsync returns what AwaitResult is completed
/// with, or null when the popup closes without one.
/// </summary>
public interface IAwaitablePopup
{
    TaskCompletionSource<object?> AwaitResult { get; set; }
}
