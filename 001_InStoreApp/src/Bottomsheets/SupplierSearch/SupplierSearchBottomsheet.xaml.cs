/*
 * Code-behind for a bottom sheet popup whose content is declared in XAML.
 */
namespace InStoreApp.Bottomsheets.SupplierSearch;

public partial class SupplierSearchBottomsheet : LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.CollectionBottomSheetPopup
{
    public SupplierSearchBottomsheet()
    {
        // Builds the XAML-defined elements, which cannot be used before this call.
        InitializeComponent();
    }
}
