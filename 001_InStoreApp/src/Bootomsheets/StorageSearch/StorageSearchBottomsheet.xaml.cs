/*
 * Bottom sheet popup derived from the collection bottom sheet, with its content declared in paired
 * XAML.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using InStoreApp.Services.Language;

namespace InStoreApp.Bootomsheets.StorageSearch;

public partial class StorageSearchBottomsheet : CollectionBottomSheetPopup
{
    public StorageSearchBottomsheet()
    {
        // Builds the controls declared in the XAML, which must exist before anything uses them.
        InitializeComponent();
    }
}
