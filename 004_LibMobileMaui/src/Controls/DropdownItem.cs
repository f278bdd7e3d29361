/*
 * Holds one dropdown entry's display data and selection state as an observable object, so bound
 * views refresh when its text, image or colors change. Selecting an entry sets its background to
 * the selected color, and deselecting resets it to transparent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace LibMobileMaui.Controls;

public class DropdownItem : ObservableObject {
    private string _text;
    private string _textRight;
    private ImageSource _imageSource;
    private bool _isSelected;

    // Background color when not selected (default is transparent)
    private Color _backgroundColor = Colors.Transparent;

    // Background color when selected (can be set externally)
    private Color _selectedBackgroundColor = Colors.Transparent;

    /// <summary>
    /// Plain auto-property, so changing Id raises no change notification.
    /// </summary>
    public string Id { get; set; }

    public string Text {
        get => _text;
        set => SetProperty(ref _text, value); // Triggers property changed notifications
    }

    public string TextRight {
        get => _textRight;
        set => SetProperty(ref _textRight, value);
    }

    public ImageSource ImageSource {
        get => _imageSource;
        set => SetProperty(ref _imageSource, value);
    }

    public bool IsSelected {
        get => _isSelected;
        set {
            // BackgroundColor is reassigned even when the value is unchanged. Setting
            // SelectedBackgroundColor later leaves BackgroundColor as it is until IsSelected is
            // set again.
            SetProperty(ref _isSelected, value);
            // Update the background color accordingly:
            BackgroundColor = value ? SelectedBackgroundColor : Colors.Transparent;
        }
    }

    public Color SelectedBackgroundColor {
        get => _selectedBackgroundColor;
        set => SetProperty(ref _selectedBackgroundColor, value);
    }

    public Color BackgroundColor {
        get => _backgroundColor;
        set => SetProperty(ref _backgroundColor, value);
    }

    /// <summary>
    /// Plain auto-property holding any caller object with the item, with no change notification.
    /// </summary>
    public object Data { get; set; }
}
