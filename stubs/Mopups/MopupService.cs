// Stand-in for the Mopups package (not served here): only the members this project calls.
using Mopups.Events;
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Services;

/// <summary>
/// PushAsync ignores the animate argument and returns a task that is already complete. The Mopups
/// package instead runs the page's Animation when animate is true.
/// </summary>
public static class MopupService
{
    public static IPopupNavigation Instance { get; } = new PopupNavigation();
}

/// <summary>
/// Keeps the shown popups in a stack. A pushed page joins the first window's tree and gets its
/// appearing event; a removed page gets its disappearing event and leaves the tree.
/// </summary>
internal sealed class PopupNavigation : IPopupNavigation
{
    private readonly object _gate = new();
    private readonly List<PopupPage> _stack = new();

    public IReadOnlyList<PopupPage> PopupStack
    {
        get
        {
            lock (_gate)
            {
                return _stack.ToArray();
            }
        }
    }

    public event EventHandler<PopupNavigationEventArgs>? Pushing;
    public event EventHandler<PopupNavigationEventArgs>? Pushed;
    public event EventHandler<PopupNavigationEventArgs>? Popping;
    public event EventHandler<PopupNavigationEventArgs>? Popped;

    public Task PushAsync(PopupPage page, bool animate = true)
    {
        ArgumentNullException.ThrowIfNull(page);

        lock (_gate)
        {
            if (_stack.Contains(page))
            {
                throw new InvalidOperationException("The page is already on the popup stack.");
            }
        }

        var args = new PopupNavigationEventArgs(page);
        Pushing?.Invoke(this, args);

        lock (_gate)
        {
            _stack.Add(page);
        }

        page.Parent ??= Application.Current?.Windows.FirstOrDefault();
        page.SendAppearing();

        Pushed?.Invoke(this, args);
        return Task.CompletedTask;
    }

    public Task PopAsync(bool animate = true)
    {
        PopupPage? top;
        lock (_gate)
        {
            top = _stack.LastOrDefault();
        }

        return top is null ? Task.CompletedTask : RemovePageAsync(top, animate);
    }

    public async Task PopAllAsync(bool animate = true)
    {
        while (PopupStack.LastOrDefault() is { } top)
        {
            await RemovePageAsync(top, animate);
        }
    }

    public Task RemovePageAsync(PopupPage page, bool animate = true)
    {
        ArgumentNullException.ThrowIfNull(page);

        lock (_gate)
        {
            if (!_stack.Contains(page))
            {
                return Task.CompletedTask;
            }
        }

        var args = new PopupNavigationEventArgs(page);
        Popping?.Invoke(this, args);

        lock (_gate)
        {
            if (!_stack.Remove(page))
            {
                return Task.CompletedTask;
            }
        }

        page.SendDisappearing();
        if (page.Parent is Window)
        {
            page.Parent = null;
        }

        Popped?.Invoke(this, args);
        return Task.CompletedTask;
    }
}
