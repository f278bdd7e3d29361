/*
 * Manages popups on top of the Mopups stack: it pushes views resolved for a view model, lets
 * callers await a result, and shows one shared loading spinner. A popup's result flows through its
 * view model's AwaitResult, which is completed by PopAsync with data, or with null when the popup
 * leaves some other way and the Popped handler sees it. A new bottom sheet over a bottom sheet, or
 * a new information alert over an information alert, is not stacked but swapped into the visible
 * popup, and the replaced content is saved on one shared stack so it can be restored later.
 * Spinner show and hide requests are serialized by a static lock.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using AsyncAwaitBestPractices;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Controls.Alerts.DecisionAlert;
using LibMobileMaui.Controls.Alerts.InformationAlert;
using LibMobileMaui.Infrastructure.Extensions;
using LibMobileMaui.Infrastructure.NavigationService;
using Microsoft.Maui.ApplicationModel;
using Mopups.Events;
using Mopups.Interfaces;
using Mopups.Pages;
using Mopups.Services;
using InformationAlertPage = LibMobileMaui.Controls.Alerts.InformationAlert.InformationAlert;

namespace LibMobileMaui.Infrastructure.PopupService;

public class PopupService : IPopupService, IPopupNavigation
{
    /// <summary>
    /// Static, so show and hide calls from every instance are serialized; LoadingIndicator(bool)
    /// waits at most 20 seconds for it.
    /// </summary>
    private static readonly SemaphoreSlim Lock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// One spinner page is created lazily and reused for every show.
    /// </summary>
    private static LoadingPopup? _loadingPopup;
    /// <summary>
    /// Cancels the pending 20-second auto-hide started by the last show.
    /// </summary>
    private CancellationTokenSource? _loadingCancellationToken;

    public IReadOnlyList<PopupPage> PopupStack => MopupService.Instance.PopupStack;

    /// <summary>
    /// Saved body, binding context and height of content swapped out of the visible popup.
    /// Bottom-sheet entries are restored by GoBackCommand, and information-alert entries (height 0)
    /// by DisplayInformationAlertsIfPresentInStack; both kinds share this one stack.
    /// </summary>
    private readonly Stack<(View body, object bindingContext, int height)> _bottomSheetStack = new();

    public PopupService()
    {
        // Subscribes to the shared Mopups service so every popup removal, whoever triggers it,
        // reaches InstanceOnPopped.
        MopupService.Instance.Popped += InstanceOnPopped;
    }

    ~PopupService()
    {
        MopupService.Instance.Popped -= InstanceOnPopped;
    }

    private void InstanceOnPopped(object sender, PopupNavigationEventArgs e)
    {
        //Marks task as completed to the last popped Popup
        if (e.Page?.BindingContext is IAwaitablePopup awaitablePopup)
        {
            // Completes with null only if nothing has set a result yet. The data passed to
            // PopAsync<TViewModel> is therefore kept, and an awaiting PushAsync still resumes when
            // the popup is closed some other way.
            if(awaitablePopup.AwaitResult?.Task is { IsCompleted: false })
            {
                awaitablePopup.AwaitResult.TrySetResult(null);
            }
        }

        if (e.Page?.BindingContext is not PopupViewModel viewModel) return;

        viewModel.OnPopped?.Invoke();
        // The async callback is not awaited, so the handler returns before it ends.
        viewModel.OnPoppedAsync?.Invoke().SafeFireAndForget();

        if (viewModel is BottomSheetPopupViewModel)
        {
            // A closed bottom sheet takes its saved history with it; this also drops any saved
            // information-alert content.
            _bottomSheetStack.Clear();
        }
    }

    /// <summary>
    /// Returns the popup's awaited result. It returns null at once when no main page exists, when
    /// the resolved view is not a popup, or when the content is swapped into an already visible
    /// popup.
    /// </summary>
    public async Task<object> PushAsync<TViewModel>(Action<TViewModel>? setModel = null, bool animate = true)
    {
        if (Application.Current.Windows[0].Page == null) return null;

        var page = ContainerExtensions.ResolveView(setModel);

        if (page is not PopupPage popup) return null;

        // The loading spinner is skipped so a sheet lying under it can still be found.
        PopupPage? currentPage = MopupService.Instance.PopupStack
            .Where(x => x is not LoadingPopup)
            .LastOrDefault();

        if (popup is BottomSheetPopup bottomSheetPopup)
        {
            if (currentPage is BottomSheetPopup currentBottomSheet)
            {
                // Instead of a second sheet being pushed, the visible sheet takes the new body,
                // model and height, and its previous state is saved for going back. The new
                // BottomSheetPopup itself is never pushed.
                _bottomSheetStack.Push((
                    body: currentBottomSheet.Body,
                    bindingContext: currentBottomSheet.BindingContext,
                    height: currentBottomSheet.HeightPercentage));

                // The old body is taken out before the model changes, and the new one put in after,
                // so neither is ever bound to the other sheet's model.
                currentBottomSheet.Body = null;
                currentBottomSheet.BindingContext = bottomSheetPopup.BindingContext;
                currentBottomSheet.Body = bottomSheetPopup.Body;
                currentBottomSheet.HeightPercentage = bottomSheetPopup.HeightPercentage;

                // Each run restores the latest saved state, hiding the sheet while its body and
                // model are swapped and showing it again after. When the last saved state is
                // restored the command is cleared, so the first sheet has no back action.
                currentBottomSheet.GoBackCommand = new Command(() =>
                {
                    if (_bottomSheetStack.TryPop(out var bottomSheet))
                    {
                        currentBottomSheet.IsVisible = false;

                        currentBottomSheet.Body = null;
                        currentBottomSheet.BindingContext = bottomSheet.bindingContext;
                        currentBottomSheet.Body = bottomSheet.body;
                        currentBottomSheet.HeightPercentage = bottomSheet.height;

                        if (_bottomSheetStack.Count == 0)
                        {
                            currentBottomSheet.GoBackCommand = null;
                        }

                        currentBottomSheet.IsVisible = true;
                    }
                });

                return null;
            }
        }

        if (popup is InformationAlertPage newInformationAlert)
        {
            // Unlike the sheet lookup, this checks the very top of the stack, loading spinner
            // included.
            InformationAlertPage? visibleInformationAlert =
                MopupService.Instance.PopupStack.LastOrDefault() as InformationAlertPage;

            if (visibleInformationAlert is not null)
            {
                if (visibleInformationAlert is null) return null;

                var visibleContext = visibleInformationAlert.BindingContext as InformationAlertViewModel;
                var newContext = newInformationAlert.BindingContext as InformationAlertViewModel;

                // Example: with an alert reading "No connection" on top, a new alert reading "no
                // connection" is dropped, because the comparison ignores case.
                if (visibleContext is not null && newContext is not null && string.Equals(visibleContext.MessageText,
                        newContext.MessageText, StringComparison.OrdinalIgnoreCase))
                {
                    return null; //Dont open a new alert if another alert with the same MessageText already is in the stack
                }

                // The older alert's content and model are saved with height 0, and the visible
                // alert shows the new ones; DisplayInformationAlertsIfPresentInStack brings the
                // saved alert back.
                _bottomSheetStack
                    .Push((visibleInformationAlert.Content, visibleInformationAlert.BindingContext, 0));

                visibleInformationAlert.Content = newInformationAlert.Content;
                visibleInformationAlert.BindingContext = newInformationAlert.BindingContext;

                return null;
            }
        }

        await MopupService.Instance.PushAsync(popup, animate);

        if (page.BindingContext is IAwaitablePopup viewModel)
        {
            // A view model without a completion source gets one so the caller can await it; the
            // call ends only when the popup gets a result or is popped.
            viewModel.AwaitResult ??= new TaskCompletionSource<object>();
            return await viewModel.AwaitResult.Task;
        }

        return null;
    }

    public Task PopAsync<TViewModel>(object? data = null, bool animate = true)
    {
        // Matches the exact view model type, not a subclass, and takes the lowest such popup in
        // the stack.
        var page = PopupStack.FirstOrDefault(x => x.BindingContext.GetType() == typeof(TViewModel));

        if (page?.BindingContext is IAwaitablePopup viewModel)
        {
            // The data is set before removal so the null set by the Popped handler does not
            // replace it.
            if (viewModel.AwaitResult?.Task is { IsCompleted: false })
            {
                viewModel.AwaitResult.TrySetResult(data);
            }
        }

        return page != null ? MopupService.Instance.RemovePageAsync(page, animate) : Task.CompletedTask;
    }

    /// <summary>
    /// Returns the task's result while the spinner may show, or rethrows the task's first inner
    /// exception.
    /// </summary>
    public async Task<TResult> LoadingIndicator<TResult>(Task<TResult> task, int delayTime = 150)
    {
        TResult result = default(TResult);
        // The continuation runs only after task has finished, so await res completes at once and
        // result is assigned before the wrapper ends. If task faulted, the fault stays inside the
        // inner task, so the wrapper ends normally and the check below rethrows it.
        await WrapInLoadingIndicator(task.ContinueWith<Task<TResult>>(async res => result = await res),
                delayTime)
            .ConfigureAwait(true);

        if (task.Exception?.InnerException is null)
        {
            return result;
        }

        throw task.Exception.InnerException;
    }

    public Task LoadingIndicator(Task action, int delayTime = 150) => WrapInLoadingIndicator(action, delayTime);

    /// <summary>
    /// The delegate is started here, before the timer exists, so its running time counts towards
    /// delayTime.
    /// </summary>
    public Task LoadingIndicator(Func<Task> action, int delayTime = 150) =>
        WrapInLoadingIndicator(action.Invoke(), delayTime);

    /// <summary>
    /// The spinner appears only if action is still running after delayTime milliseconds, so quick
    /// work never flashes it; with the default 150, a 100 ms call shows nothing.
    /// </summary>
    private async Task WrapInLoadingIndicator(Task action, int delayTime)
    {
        var ts = new CancellationTokenSource();
        // When action ends first the timer is cancelled; the timer continuation still runs, but it
        // finds action completed and shows nothing.
        var timer = Task.Delay(delayTime, ts.Token);

        Task[] tasks =
        {
            timer.ContinueWith((_) =>
            {
                if (!action.IsCompleted)
                {
                    LoadingIndicator(true).SafeFireAndForget();
                }
            }),
            action.ContinueWith((_) =>
            {
                if (!timer.IsCompleted)
                {
                    ts.Cancel();
                    ts.Dispose();
                }

                // Rethrowing here faults this continuation, so WhenAll below passes action's
                // exception on to the caller.
                if (action.Exception?.InnerException is not null)
                {
                    throw action.Exception.InnerException;
                }
            })
        };

        try
        {
            await Task.WhenAll(tasks).ConfigureAwait(true);
        }
        finally
        {
            // Runs on success and failure alike; a hide when nothing was shown only sends the
            // event and finds no spinner to remove.
            LoadingIndicator(false).SafeFireAndForget();
        }
    }

    public async Task LoadingIndicator(bool show)
    {
        // If the lock is not free within 20 seconds, the request is dropped without showing,
        // hiding or sending anything.
        if (await Lock.WaitAsync(TimeSpan.FromSeconds(20)).ConfigureAwait(false))
        {
            // Sent before the popup changes, for show and hide alike.
            WeakReferenceMessenger.Default.Send(new BackButtonEnabledEvent(show));

            try
            {
                // Any earlier auto-hide is cancelled and the spinner is removed first, so repeated
                // shows leave at most one spinner and one timer running.
                if (_loadingCancellationToken is not null and { IsCancellationRequested: false })
                {
                    await _loadingCancellationToken.CancelAsync();
                    _loadingCancellationToken.Dispose();
                }

                await HideLoadingPopup();

                if (show)
                {
                    _loadingPopup ??= new LoadingPopup();
                    // Pushed through the page overload on the main thread, not the view-model
                    // overload, so no result is awaited.
                    await MainThread.InvokeOnMainThreadAsync(() => PushAsync(_loadingPopup, true));

                    _loadingCancellationToken = new CancellationTokenSource();

                    // Auto-hide: the spinner is removed after 20 seconds even if no hide call
                    // arrives. A later show or hide cancels the delay, which ends this task before
                    // it hides anything.
                    _ = Task.Run(async () =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(20), _loadingCancellationToken.Token);

                        if (_loadingCancellationToken.IsCancellationRequested == false)
                        {
                            await HideLoadingPopup().ConfigureAwait(true);
                        }
                    }, _loadingCancellationToken.Token);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Lock.Release();
            }
        }
    }

    private async Task HideLoadingPopup()
    {
        // Removes the spinner only when it is actually on the stack, so hiding twice does nothing.
        if (_loadingPopup is not null &&
            PopupStack.Contains(_loadingPopup))
        {
            // Show on main thread
            await MainThread.InvokeOnMainThreadAsync(() => RemovePageAsync(_loadingPopup, true));
        }
    }

    public Task PushAsync(PopupPage page, bool animate = true)
    {
        // Without a main page nothing is pushed, and the returned task is already complete.
        if (Application.Current.Windows[0].Page != null)
        {
            return MopupService.Instance.PushAsync(page, animate);
        }
        return Task.CompletedTask;
    }

    public Task PopAsync(bool animate = true)
    {
        // Closes the topmost popup other than the spinner and completes its awaited result with
        // null.
        PopupPage? page = MopupService.Instance.PopupStack
            .Where(x => x is not LoadingPopup)
            .LastOrDefault();

        if (page?.BindingContext is IAwaitablePopup viewModel)
        {
            if (viewModel.AwaitResult?.Task is { IsCompleted: false })
            {
                viewModel.AwaitResult.TrySetResult(null);
            }
        }

        return page is not null ? MopupService.Instance.RemovePageAsync(page, animate) : Task.CompletedTask;
    }

    public Task PopAllAsync(bool animate = true) => MopupService.Instance.PopAllAsync(animate);

    public Task RemovePageAsync(PopupPage page, bool animate = true) =>
        MopupService.Instance.RemovePageAsync(page, animate);

    public event EventHandler<PopupNavigationEventArgs> Pushing
    {
        add => MopupService.Instance.Pushing += value;
        remove => MopupService.Instance.Pushing -= value;
    }

    public event EventHandler<PopupNavigationEventArgs> Pushed
    {
        add => MopupService.Instance.Pushed += value;
        remove => MopupService.Instance.Pushed -= value;
    }

    public event EventHandler<PopupNavigationEventArgs> Popping
    {
        add => MopupService.Instance.Popping += value;
        remove => MopupService.Instance.Popping -= value;
    }

    public event EventHandler<PopupNavigationEventArgs> Popped
    {
        add => MopupService.Instance.Popped += value;
        remove => MopupService.Instance.Popped -= value;
    }

    /// <summary>
    /// The returned task ends when the alert closes. It ends at once if the text matches the alert
    /// already on top, or if the alert is swapped into that one.
    /// </summary>
    public Task DisplayInformationPopup(string title, string message, string buttonText, bool closeByClickinOnBackground = true, string? footer = null, bool isCloseButtonVisible = true) => PushAsync<InformationAlertViewModel>((model) =>
          {
              model.TitleText = title;
              model.MessageText = message;
              model.AcceptButtonText = buttonText;
              model.FooterText = footer;
              model.CanCloseByClickingOnBackground = closeByClickinOnBackground;
              model.IsCloseButtonVisible = isCloseButtonVisible;
          }
    );

    /// <summary>
    /// Yields the bool held by the alert's result; any other result, such as the null set when it
    /// is popped without data, becomes null.
    /// </summary>
    public async Task<bool?> DisplayDecisionPopup(string title, string message, string acceptText, string cancelText, List<InfoRow>? infos = null, bool closeByClickinOnBackground = true, string? footer = null, bool isCloseButtonVisible = true, bool isDangerWarningPopup = false) =>
        (await PushAsync<DecisionAlertViewModel>((model) =>
        {
            model.TitleText = title;
            model.MessageText = message;
            model.InfoRows = infos;
            model.FooterText = footer;
            model.AcceptButtonText = acceptText;
            model.CancelButtonText = cancelText;
            model.CanCloseByClickingOnBackground = closeByClickinOnBackground;
            model.IsCloseButtonVisible = isCloseButtonVisible;
            model.IsDangerWarningPopup = isDangerWarningPopup;
        }) as bool?);

    /// <summary>
    /// Closes the visible information alert. If an earlier alert was swapped out of it, that alert
    /// is shown again instead; otherwise the top popup is popped.
    /// </summary>
    public async Task DisplayInformationAlertsIfPresentInStack()
    {
        InformationAlertPage? visibleInformationAlert =
            MopupService.Instance.PopupStack.LastOrDefault() as InformationAlertPage;

        if (visibleInformationAlert is null)
        {
            return;
        }

        if (_bottomSheetStack.TryPop(out var bottomSheet))
        {
            if (bottomSheet.bindingContext is InformationAlertViewModel)
            {
                visibleInformationAlert.Content = bottomSheet.body;
                visibleInformationAlert.BindingContext = bottomSheet.bindingContext;

                if (MopupService.Instance.PopupStack.Count == 0)
                {
                    visibleInformationAlert.BackgroundClickedCommand = new Command(() =>
                    {
                    });
                }

                return;
            }

            // A saved bottom-sheet entry is put back untouched, and the top popup is popped.
            _bottomSheetStack.Push(bottomSheet);
        }

        await MopupService.Instance.PopAsync();
    }

    public bool IsBottomSheetVisible()
    {
        // Looks only at the very top, so a spinner over a sheet makes this false.
        return PopupStack.LastOrDefault() is BottomSheetPopup;
    }
}

public class PopupViewModel : ObservableObject
{
    public Action? OnPopped { get; set; }
    public Func<Task>? OnPoppedAsync { get; set; }
}
