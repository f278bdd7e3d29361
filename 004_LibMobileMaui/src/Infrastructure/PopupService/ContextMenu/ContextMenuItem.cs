/*
 * Holds one context-menu entry as an observable item: its bindable setters raise change
 * notifications through SetProperty, and selecting the entry swaps its background color.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace LibMobileMaui.Infrastructure.PopupService.ContextMenu;

public class ContextMenuItem : ObservableObject
{
    private string _text;
    private string _textRight;
    private ImageSource _imageSource;
    private bool _isSelected;
    /// <summary>
    /// Both colors start transparent, so selecting an item shows no highlight until
    /// SelectedBackgroundColor is given a color.
    /// </summary>
    private Color _backgroundColor = Colors.Transparent;
    private Color _selectedBackgroundColor = Colors.Transparent;

    /// <summary>
    /// Unlike the other properties, Id raises no change notification when set.
    /// </summary>
    public string Id { get; set; }

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    public string TextRight
    {
        get => _textRight;
        set => SetProperty(ref _textRight, value);
    }

    public ImageSource ImageSource
    {
        get => _imageSource;
        set => SetProperty(ref _imageSource, value);
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            SetProperty(ref _isSelected, value);
            // BackgroundColor is read from SelectedBackgroundColor only here, so set
            // SelectedBackgroundColor before IsSelected; changing it later leaves an
            // already-selected item's background unchanged.
            BackgroundColor = value ? SelectedBackgroundColor : Colors.Transparent;
        }
    }

    public Color SelectedBackgroundColor
    {
        get => _selectedBackgroundColor;
        set => SetProperty(ref _selectedBackgroundColor, value);
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        set => SetProperty(ref _backgroundColor, value);
    }
}
