/*
 * Code-behind for a bottom sheet popup whose layout is defined in XAML.
 */
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bottomsheets.ShipmentStorageContent;

public partial class ShipmentStorageContentBottomsheet : BottomSheetPopup
{
    public ShipmentStorageContentBottomsheet()
    {
        // Builds the XAML-declared controls before anything uses them.
        InitializeComponent();
    }
}
