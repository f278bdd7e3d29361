/*
 * Holds the position, size and items of a dropdown popup for binding. X and Y return the stored
 * offsets clamped so the popup fits within MaxWidth/MaxHeight or, when those are unset, the first
 * application window. Changes to item height, width or the item collection raise notifications for
 * the values derived from them. Selecting an item marks it as the only selected one, runs
 * OnItemSelected, then removes the first DropdownPopup found on the popup service stack. Dispose
 * detaches the collection handler added in the constructor.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Input;
using System.Text.Json;

namespace LibMobileMaui.Controls;

public sealed class DropdownPopupModel : ObservableObject, IDisposable
{
    #region Private Properties
    double _translationX;
    double _translationY;
    double _widthRequest;
    double _itemHeight;
    #endregion

    #region Public Properties
    public bool ShowAbove { get; set; }

    public double X
    {
        get
        {
            var minValue = 0.0;
            // Result lies in [0, bound − WidthRequest]: with a 400-wide window and WidthRequest
            // 150, a stored 300 returns 250 and −20 returns 0; if WidthRequest exceeds the bound,
            // Math.Max makes it 0.
            var maxValue = (MaxWidth ?? Application.Current!.Windows[0].Width) - WidthRequest;

            return Math.Max(minValue, Math.Min(_translationX, maxValue));
        }
        set => SetProperty(ref _translationX, value);
    }

    public double Y
    {
        get
        {
            var minValue = 0.0;
            // Same clamping as X, using HeightRequest plus a further 2 units; with window height
            // 800 and 5 items of 40, the limit is 598.
            var maxValue = (MaxHeight ?? Application.Current!.Windows[0].Height) - HeightRequest - 2;

            return Math.Max(minValue, Math.Min(_translationY, maxValue));
        }
        set => SetProperty(ref _translationY, value);
    }

    public double HeightRequest => ItemHeight * Items.Count;

    public double ItemHeight
    {
        get => _itemHeight;
        set
        {
            SetProperty(ref _itemHeight, value);
            // Y's upper limit depends on HeightRequest, so both are raised even though only the
            // item height was set.
            OnPropertyChanged(nameof(HeightRequest));
            OnPropertyChanged(nameof(Y));
        }
    }

    public double WidthRequest
    {
        get { return _widthRequest; }
        set
        {
            SetProperty(ref _widthRequest, value);
            // X's upper limit depends on WidthRequest.
            OnPropertyChanged(nameof(X));
        }
    }

    public bool IsImageVisible => Items.Any(i => i.ImageSource is not null);

    public ObservableRangeCollection<DropdownItem> Items { get; set; } = [];

    public ICommand ItemSelectedCommand { get; }

    public Action<DropdownItem>? OnItemSelected { get; set; }

    public double? MaxWidth { get; set; }

    public double? MaxHeight { get; set; }

    public bool HasSystemPadding { get; set; }
    #endregion

    public DropdownPopupModel()
    {
        ItemSelectedCommand = new AsyncCommand<DropdownItem>(async param => await ItemSelected(param));
        Items.CollectionChanged += Items_CollectionChanged;
    }

    public void Dispose()
    {
        Items.CollectionChanged -= Items_CollectionChanged;
    }

    void Items_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Adding or removing items changes HeightRequest and therefore Y's limit.
        OnPropertyChanged(nameof(HeightRequest));
        OnPropertyChanged(nameof(Y));
    }

    async Task ItemSelected(DropdownItem? item)
    {
        if (item is null)
            return;

        // Clearing every item first leaves at most one item selected.
        foreach (var i in Items)
        {
            i.IsSelected = false;
        }

        item.IsSelected = true;

        // The callback runs before the popup is removed.
        OnItemSelected?.Invoke(item);
        await HideDropdownPopup();
    }

    static async Task HideDropdownPopup()
    {
        var popupService = IPlatformApplication.Current!.Services.GetRequiredService<IPopupService>();
        if (popupService.PopupStack.OfType<DropdownPopup>().FirstOrDefault() is DropdownPopup dropdownPopup)
        {
            await popupService.RemovePageAsync(dropdownPopup, true);
        }
    }
}
