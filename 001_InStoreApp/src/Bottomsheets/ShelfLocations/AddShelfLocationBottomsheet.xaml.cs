/*
 * A collection bottom sheet popup whose layout comes from its paired XAML markup.
 */
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.ShelfLocations;

public partial class AddShelfLocationBottomsheet : CollectionBottomSheetPopup
{
    public AddShelfLocationBottomsheet()
    {
        // Elements named in the XAML stay null until this call runs.
        InitializeComponent();
    }
}
