/*
 * Code-behind for a collection bottom sheet popup whose content is declared in XAML.
 */
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.OtherStoreStock;

public partial class OtherStoreStockBottomsheet : CollectionBottomSheetPopup
{
    public OtherStoreStockBottomsheet()
    {
        // Builds the controls declared in the paired XAML; without it the sheet renders empty.
        InitializeComponent();
    }
}
