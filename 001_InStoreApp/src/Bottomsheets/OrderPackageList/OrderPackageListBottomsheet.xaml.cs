using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.OrderPackageList;

public partial class OrderPackageListBottomsheet : CollectionBottomSheetPopup
{
    /// <summary>
    /// Code-behind only loads the XAML; switching lists, search and item taps come from
    /// OrderPackageListBottomsheetModel.
    /// </summary>
    public OrderPackageListBottomsheet()
    {
        InitializeComponent();
    }
}
