/*
 * Holds the state of one tab button: its icon source (a font glyph or an image file), normal and
 * active colours, label, the view and view-model type it switches to, its active flag and its
 * click command. Both icon images are built on first read and cached, and changing IconFontFamily
 * drops both caches. IsActive and IconFontFamily raise change notifications through
 * ObservableObject; the other properties are plain. When both IconFont and IconFile are set, the
 * font glyph wins.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LibMobileMaui.Infrastructure;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Windows.Input;

namespace LibMobileMaui.Controls
{
    public class TabButtonModel : ObservableObject
    {
        public string IconFile { get; set; }

        public string IconFont { get; set; }
        public Color Color { get; set; }
        public Color ActiveColor { get; set; }
        public int HeightRequest { get; set; } = 20;

        /// <summary>
        /// Default font family for glyph icons, used unless a different family is set.
        /// </summary>
        private string _iconFontFamily = "MaterialIconsRegular";
        public string IconFontFamily
        {
            get => _iconFontFamily;
            set
            {
                // SetProperty returns true only when the value actually changes; only then are
                // both cached images dropped, so the next read rebuilds the glyphs with the new
                // family.
                if (SetProperty(ref _iconFontFamily, value))
                {
                    _iconImage = null;
                    _activeIconImage = null;
                }
            }
        }
        private Image _iconImage;
        public Image IconImage
        {
            get
            {
                // Colour, glyph and family are read only while the cache is empty, so changing
                // Color or IconFont after the first read leaves the cached image as it was.
                if (!string.IsNullOrWhiteSpace(IconFont) && _iconImage == null)
                {
                    _iconImage = new()
                    {
                        Source = IconsFactory.CreateFontImageSource(IconFont, Color, fontFamily: IconFontFamily)
                    };
                }

                // Runs only if the font branch left the cache empty; with neither IconFont nor
                // IconFile set, the getter returns null and tries again on the next read.
                if (!string.IsNullOrWhiteSpace(IconFile) && _iconImage == null)
                {
                    _iconImage = IconsFactory.FromFile(IconFile, Color);
                }


                return _iconImage;
            }
        }
        private Image _activeIconImage;

        public Image ActiveIconImage
        {
            get
            {
                // Same steps as IconImage, but with ActiveColor and a separate cache, so both
                // images exist side by side.
                if (!string.IsNullOrWhiteSpace(IconFont) && _activeIconImage == null)
                {
                    _activeIconImage = new()
                    {
                        Source = IconsFactory.CreateFontImageSource(IconFont, ActiveColor, fontFamily: IconFontFamily)
                    };
                }

                if (!string.IsNullOrWhiteSpace(IconFile) && _activeIconImage == null)
                {
                    _activeIconImage = IconsFactory.FromFile(IconFile, ActiveColor);
                }


                return _activeIconImage;
            }
        }
        public string Text { get; set; }
        /// <summary>
        /// Left null until TabViewSwitcher resolves it from ViewModelType; after that it stays on
        /// the button and is reused.
        /// </summary>
        public View View { get; set; }
        public Type ViewModelType { get; set; }
        private bool _isActive;

        /// <summary>
        /// Raises PropertyChanged so bound button visuals update; TabViewSwitcher moves this flag
        /// when the active tab changes.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                SetProperty(ref _isActive, value);
            }
        }
        public ICommand ClickCommand { get; set; }
    }
}
