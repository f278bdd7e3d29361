/*
 * Holds the state of a context-menu popup: a list of items, a requested position kept on screen,
 * and a command that marks the chosen item, reports its id and closes the popup. X and Y store the
 * raw translation but return it clamped between zero and the space left by MaxWidth/MaxHeight, or
 * by the main page size, minus the menu's size. Changes to width, item height or the item list
 * raise notifications for the computed properties that depend on them.
 */
using System.Collections.Specialized;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;

namespace LibMobileMaui.Infrastructure.PopupService.ContextMenu;

public class ContextMenuPopupModel : ObservableObject, IDisposable
{
    private double _translationX;
    private double _translationY;
    private double _widthRequest;
    private double _itemHeight;

    public double X
    {
        get
        {
            // Keeps the right edge on the page: with a page 400 wide, WidthRequest 150 and a
            // stored 300, maxLeft is 250, so X returns 250; a negative value returns 0.
            var maxLeft = (MaxWidth ?? Microsoft.Maui.Controls.Application.Current.MainPage.Width) - WidthRequest;
            return Math.Max(0, Math.Min(_translationX, maxLeft));
        }
        set
        {
            SetProperty(ref _translationX, value);
        }
    }

    public double Y
    {
        get
        {
            // Same clamp vertically with a further 2-unit margin: height 800 and three items of 40
            // give HeightRequest 120 and maxTop 678.
            var maxTop = (MaxHeight ?? Microsoft.Maui.Controls.Application.Current.MainPage.Height) - HeightRequest - 2;
            return Math.Max(
                0,
                Math.Min(_translationY, maxTop));
        }
        set
        {
            SetProperty(ref _translationY, value);
        }
    }

    public double HeightRequest => ItemHeight * Items.Count;

    public double ItemHeight
    {
        get
        {
            return _itemHeight;
        }

        set
        {
            SetProperty(ref _itemHeight, value);
            // HeightRequest and Y are computed from this value, so their change notices are raised
            // by hand.
            OnPropertyChanged(nameof(HeightRequest));
            OnPropertyChanged(nameof(Y));
        }
    }

    public double WidthRequest
    {
        get
        {
            return _widthRequest;
        }

        set
        {
            SetProperty(ref _widthRequest, value);
            OnPropertyChanged(nameof(X));
        }
    }

    public ObservableRangeCollection<ContextMenuItem> Items { get; } = new();

    /// <summary>
    /// Whether any of the current items have any image
    /// </summary>
    public bool IsImageVisible => Items.Any(i => i.ImageSource is not null);

    public ICommand ItemSelectedCommand { get; }

    public Action<string>? OnItemSelected { get; set; }

    public double? MaxWidth { get; set; }

    public double? MaxHeight { get; set; }

    public ContextMenuPopupModel()
    {
        ItemSelectedCommand = new AsyncCommand<string>(ItemSelected);
        Items.CollectionChanged += Items_CollectionChanged;
    }

    public void Dispose()
    {
        Items.CollectionChanged -= Items_CollectionChanged;
    }

    void Items_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Adding or removing items changes the menu height and therefore the clamped Y.
        OnPropertyChanged(nameof(HeightRequest));
        OnPropertyChanged(nameof(Y));
    }

    private async Task ItemSelected(string id)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return;
        }

        foreach (var item in Items)
        {
            item.IsSelected = false;
        }

        // The id must match exactly one item, or Single throws before the callback and closing
        // run.
        Items.Single(i => i.Id == id).IsSelected = true;

        OnItemSelected?.Invoke(id);
        await HideContextMenu();
    }

    static async Task HideContextMenu()
    {
        var popupService = IPlatformApplication.Current!.Services.GetRequiredService<IPopupService>();
        // Only the first ContextMenuPopup on the stack is removed; nothing happens when none is
        // shown.
        var menu = popupService.PopupStack.OfType<ContextMenuPopup>().FirstOrDefault();
        if (menu is not null)
        {
            await popupService.RemovePageAsync(menu, true);
        }
    }
}
