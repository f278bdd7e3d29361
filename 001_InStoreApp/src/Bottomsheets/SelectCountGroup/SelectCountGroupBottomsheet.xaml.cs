/*
 * Code-behind for a collection bottom sheet popup whose layout comes from its compiled XAML.
 */
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.SelectCountGroup;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectCountGroupBottomsheet : CollectionBottomSheetPopup
{
    public SelectCountGroupBottomsheet()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
    
}
