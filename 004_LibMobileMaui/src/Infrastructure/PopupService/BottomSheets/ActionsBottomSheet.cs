/*
 * Data for an actions bottom sheet: a message, a list of buttons, and an optional back button with
 * its command. Each button holds icon settings, colours, text, a label and a click command with
 * its parameter; its icon image is built on first read and then kept.
 */
using System.Windows.Input;

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets
{
    public class ActionsBottomSheetViewModel
    {
        public string MessageText { get; set; }

        public List<BottomSheetButtonModel> ActionButtons { get; set; }

        public bool EnableBackButton { get; set; }

        public ICommand BackButtonClickCommand { get; set; }

    }

    public class BottomSheetButtonModel
    {
        private Image _iconImage; 

        public string IconFile { get; set; }

        public string IconFont { get; set; }

        public Color IconColor { get; set; }

        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Builds the icon only while nothing is cached, preferring IconFont over IconFile; with
        /// neither set it stays null. Later changes to the icon, font or colour don't rebuild it.
        /// </summary>
        public Image IconImage
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(IconFont) && _iconImage == null)
                    return _iconImage = new Image { Source = IconsFactory.CreateFontImageSource(IconFont, IconColor, 30 /*The size to set*/) };
                if (!string.IsNullOrWhiteSpace(IconFile) && _iconImage == null)
                    return _iconImage = IconsFactory.FromFile(IconFile, IconColor);
                return _iconImage;
            }    
        }

        /// <summary>
        /// Reading this builds and caches the icon as a side effect.
        /// </summary>
        public bool IsIconSet => IconImage != null;

        public string Text { get; set; }

        public string Label { get; set; }

        public Color LabelBackground { get; set; }

        public Color LabelTextColor { get; set; }

        public ICommand ClickCommand { get; set; }
        
        public object ClickCommandParameter { get; set; }

    }
}
