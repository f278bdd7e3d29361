/*
 * A collection bottom sheet popup whose content is declared in paired XAML.
 */
using InStoreApp.Infrastructure.Behavior;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.StoreSearch;
public partial class StoreSearchBottomsheet : CollectionBottomSheetPopup
{
    public StoreSearchBottomsheet()
    {
        // Builds the XAML-declared controls; skipping it leaves the sheet empty.
        InitializeComponent();
    }
}
