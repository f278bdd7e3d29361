/*
 * Holds a text/value pair whose generated properties raise change notifications, and a bottom
 * sheet popup subclass that builds its layout from the paired XAML when constructed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet.Example
{
    [ObservableObject]
    public partial class BottomsheetCollectionItem
    {
        /// <summary>
        /// The source generator turns this field into a notifying Text property, and the empty
        /// default keeps it from starting as null.
        /// </summary>
        [ObservableProperty]
        string _text = string.Empty;
        [ObservableProperty]
        string _value = string.Empty;
    }
}

namespace LibMobileMaui.Infrastructure.PopupService.BottomSheets.CollectionBottomSheet
{
    public partial class CollectionStringBottomSheet : CollectionBottomSheetPopup
    {
        public CollectionStringBottomSheet()
        {
            InitializeComponent();
        }
    }
}
