/*
 * Code-behind for the add-shelf-location bottom sheet popup, which only loads its XAML-defined
 * layout.
 */
using InStoreApp.Models.ShelfLocation;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bootomsheets.ShelfLocations;

public partial class AddShelfLocationBottomsheet : CollectionBottomSheetPopup
{
    public AddShelfLocationBottomsheet()
    {
        InitializeComponent();
    }
}
