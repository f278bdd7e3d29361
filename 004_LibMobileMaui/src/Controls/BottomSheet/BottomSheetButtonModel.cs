/*
 * Models one bottom-sheet button: its text, secondary text, a badge label with colors, a click
 * command with its parameter, and an icon. The icon is built lazily from a font glyph or an image
 * file. IconImage caches the built Image, and changing IconFontFamily clears that cache so the
 * next read rebuilds it.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LibMobileMaui.Infrastructure;

namespace LibMobileMaui.Controls.BottomSheet;

public class BottomSheetButtonModel : ObservableObject
{
    private string _iconFile;

    public string IconFile
    {
        get => _iconFile;
        set => SetProperty(ref _iconFile, value);
    }
    private string _iconFontFamily = "MaterialIconsRegular";
    private string _iconFont;

    public string IconFont
    {
        get => _iconFont;
        set => SetProperty(ref _iconFont, value);
    }
    private Color _iconColor;

    public Color IconColor
    {
        get => _iconColor;
        set => SetProperty(ref _iconColor, value);
    }
    public string IconFontFamily
    {
        get => _iconFontFamily;
        set
        {
            // SetProperty returns true only for a new value, so setting the same family keeps the
            // cache. Changes to IconFont, IconColor and IconFile never clear it.
            if (SetProperty(ref _iconFontFamily, value))
            {
                _iconImage = null; // Invalida o cache para regerar o ícone com a nova família
            }
        }
    }
    private Image? _iconImage;
    public Image? IconImage
    {
        get
        {
            // The font glyph takes priority: once it is built, _iconImage is non-null and the file
            // branch below is skipped. The glyph size is fixed at 30.
            if (!string.IsNullOrWhiteSpace(IconFont) && _iconImage is null)
            {
                _iconImage = new Image()
                {
                    Source = IconsFactory.CreateFontImageSource(IconFont, IconColor, 30, IconFontFamily)
                };
            }

            if (!string.IsNullOrWhiteSpace(IconFile) && _iconImage is null)
            {
                _iconImage = IconsFactory.FromFile(IconFile, IconColor);
            }

            // This is null when IconFont and IconFile are both blank.
            return _iconImage;
        }
        set => SetProperty(ref _iconImage, value);
    }

    public string Id { get; set; }

    /// <summary>
    /// Reading this property triggers the lazy icon build in IconImage.
    /// </summary>
    public bool IsIconSet => IconImage != null;

    private string _text;

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    public string Label { get; set; }

    public Color LabelBackground { get; set; }

    public Color LabelTextColor { get; set; }

    private ICommand _clickCommand;

    public ICommand ClickCommand
    {
        get => _clickCommand;
        set => SetProperty(ref _clickCommand, value);
    }

    public object ClickCommandParameter { get; set; }

    public bool IsPrimary { get; set; }

    private string _textIcon;

    public string TextIcon
    {
        get => _textIcon;
        set => SetProperty(ref _textIcon, value);
    }

    private string _textSecondary;

    public string TextSecondary
    {
        get => _textSecondary;
        set => SetProperty(ref _textSecondary, value);
    }
}
