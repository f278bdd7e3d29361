/*
 * Code-behind for a bottom sheet popup that builds on CollectionBottomSheetPopup and loads its
 * XAML layout.
 */
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using InStoreApp.Models.Shipment.Storages;

namespace InStoreApp.Bottomsheets.StorageSearch;
public partial class StorageSearchBottomsheet : CollectionBottomSheetPopup
{
    public StorageSearchBottomsheet()
    {
        // Creates the controls declared in the XAML markup, so it must run before they are used.
        InitializeComponent();
    }
}
