/*
 * A tap records the dropdown's window position, shifted down by its own height, and then runs
 * ShowDropdownCommand. That command builds a DropdownPopupModel from the bindable properties and
 * Items and pushes a DropdownPopup through the IPopupService taken from the app's services.
 * Picking a row in the popup sets SelectedItem and then runs ItemSelectedCommand with that item.
 * DropdownMenuX and DropdownMenuY carry the position from the tap handler to ShowDropdown, so the
 * handler sets them before the command runs.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.DependencyInjection;

namespace LibMobileMaui.Controls;

/// <summary>
/// Shows the selected item; a tap opens the items in a DropdownPopup below it, and the item picked
/// there becomes SelectedItem.
/// </summary>
public partial class Dropdown : ContentView
{
    /// <summary>
    /// Height of one row of the opened list.
    /// </summary>
    private const double ItemHeight = 40;

    /// <summary>
    /// A null or empty list makes a tap open nothing; see ShowDropdown.
    /// </summary>
    public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
        nameof(Items), typeof(List<DropdownItem>), typeof(Dropdown));

    /// <summary>
    /// Two-way by default, so an item picked in the popup is written back to the bound source.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
        nameof(SelectedItem), typeof(DropdownItem), typeof(Dropdown), null, BindingMode.TwoWay);

    public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
        nameof(ItemSelectedCommand), typeof(ICommand), typeof(Dropdown));

    public static readonly BindableProperty ArrowIconProperty = BindableProperty.Create(
        nameof(ArrowIcon), typeof(string), typeof(Dropdown), "\ue313");

    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
        nameof(BorderColor), typeof(Color), typeof(Dropdown), Colors.Transparent);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
        nameof(TextColor), typeof(Color), typeof(Dropdown), Color.FromArgb("#191919"));

    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
        nameof(FontAttributes), typeof(FontAttributes), typeof(Dropdown), FontAttributes.None);

    /// <summary>
    /// CornerRadius is a double and OpenedCornerRadius a float; each getter casts to its own
    /// property's type.
    /// </summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
        nameof(CornerRadius), typeof(double), typeof(Dropdown), 0.0);

    public static readonly BindableProperty OpenedCornerRadiusProperty = BindableProperty.Create(
        nameof(OpenedCornerRadius), typeof(float), typeof(Dropdown), 0f);

    public static readonly BindableProperty HasMenuSystemPaddingProperty = BindableProperty.Create(
        nameof(HasMenuSystemPadding), typeof(bool), typeof(Dropdown), false);

    /// <summary>
    /// Width of the opened list; 0 gives the dropdown's own width.
    /// </summary>
    public static readonly BindableProperty DropdownMenuWidthProperty = BindableProperty.Create(
        nameof(DropdownMenuWidth), typeof(int), typeof(Dropdown), 0);

    public static readonly BindableProperty ShowSelectedAsImageOnlyProperty = BindableProperty.Create(
        nameof(ShowSelectedAsImageOnly), typeof(bool), typeof(Dropdown), false);

    public Dropdown()
    {
        // ShowDropdownCommand raises no change notice, so it is created before InitializeComponent
        // and any binding in the markup already finds it.
        ShowDropdownCommand = new AsyncCommand(ShowDropdown);
        InitializeComponent();
    }

    public List<DropdownItem> Items
    {
        get => (List<DropdownItem>)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }

    public DropdownItem SelectedItem
    {
        get => (DropdownItem)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>
    /// Runs with the picked item after SelectedItem is set.
    /// </summary>
    public ICommand ItemSelectedCommand
    {
        get => (ICommand)GetValue(ItemSelectedCommandProperty);
        set => SetValue(ItemSelectedCommandProperty, value);
    }

    public string ArrowIcon
    {
        get => (string)GetValue(ArrowIconProperty);
        set => SetValue(ArrowIconProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public FontAttributes FontAttributes
    {
        get => (FontAttributes)GetValue(FontAttributesProperty);
        set => SetValue(FontAttributesProperty, value);
    }

    public double CornerRadius
    {
        get => (double)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    public float OpenedCornerRadius
    {
        get => (float)GetValue(OpenedCornerRadiusProperty);
        set => SetValue(OpenedCornerRadiusProperty, value);
    }

    public bool HasMenuSystemPadding
    {
        get => (bool)GetValue(HasMenuSystemPaddingProperty);
        set => SetValue(HasMenuSystemPaddingProperty, value);
    }

    public int DropdownMenuWidth
    {
        get => (int)GetValue(DropdownMenuWidthProperty);
        set => SetValue(DropdownMenuWidthProperty, value);
    }

    public bool ShowSelectedAsImageOnly
    {
        get => (bool)GetValue(ShowSelectedAsImageOnlyProperty);
        set => SetValue(ShowSelectedAsImageOnlyProperty, value);
    }

    /// <summary>
    /// Where the opened list's top left corner goes, in window coordinates.
    /// </summary>
    public double DropdownMenuX { get; set; }

    public double DropdownMenuY { get; set; }

    public IAsyncCommand ShowDropdownCommand { get; }

    /// <summary>
    /// Opens the list right below the dropdown.
    /// </summary>
    private async void Dropdown_OnTapped(object? sender, TappedEventArgs e)
    {
        (DropdownMenuX, DropdownMenuY) = GetCoordinatesWithinWindow(this);
        // Moves the list's top down to the dropdown's bottom edge: a dropdown at Y 100 with Height
        // 40 opens its list at Y 140.
        DropdownMenuY += Height;
        await ShowDropdownCommand.ExecuteAsync();
    }

    private async Task ShowDropdown()
    {
        // Matches a null list as well as an empty one; in both cases no popup is pushed and
        // SelectedItem stays unchanged.
        if (Items is not { Count: > 0 })
            return;

        // The width falls back to the dropdown's own Width when DropdownMenuWidth is 0 or
        // negative; e.g. 0 with a Width of 180 gives a list 180 wide.
        var model = new DropdownPopupModel
        {
            ItemHeight = ItemHeight,
            WidthRequest = DropdownMenuWidth > 0 ? DropdownMenuWidth : Width,
            X = DropdownMenuX,
            Y = DropdownMenuY,
            HasSystemPadding = HasMenuSystemPadding,
            OnItemSelected = item =>
            {
                // Set first, so ItemSelectedCommand runs once the two-way binding already holds
                // the new item.
                SelectedItem = item;
                // With no command bound, a pick only changes SelectedItem.
                ItemSelectedCommand?.Execute(item);
            }
        };

        foreach (var item in Items)
        {
            // Resets every item's flag, so only the current selection is marked even when items
            // were flagged during an earlier opening.
            item.IsSelected = item == SelectedItem;
            model.Items.Add(item);
        }

        // GetRequiredService throws when no IPopupService is registered.
        var popupService = IPlatformApplication.Current!.Services.GetRequiredService<IPopupService>();
        await popupService.PushAsync(new DropdownPopup { BindingContext = model });
    }

    /// <summary>
    /// Adds up X and Y of the element and each VisualElement ancestor.
    /// </summary>
    private static (double x, double y) GetCoordinatesWithinWindow(VisualElement element)
    {
        double x = 0.0;
        double y = 0.0;

        // The walk stops at the first parent that is not a VisualElement. For example, a dropdown
        // at X 10 inside a layout at X 20 on a page at X 0 gives X 30.
        for (var parent = element; parent != null; parent = parent.Parent as VisualElement)
        {
            x += parent.X;
            y += parent.Y;
        }

        return (x, y);
    }
}
