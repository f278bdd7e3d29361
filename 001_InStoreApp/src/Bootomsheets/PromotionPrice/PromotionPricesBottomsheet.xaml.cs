/*
 * Code-behind of a bottom sheet popup; the constructor loads its layout from the paired XAML.
 */
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bootomsheets.PromotionPrice;

public partial class PromotionPricesBottomsheet : BottomSheetPopup
{
    public PromotionPricesBottomsheet()
    {
        InitializeComponent();
    }
}
