/*
 * Pairs a bottom sheet view, whose constructor only loads its XAML, with a view model that hands
 * its services to the base and holds promotion details.
 */
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Bottomsheets.PromotionPrice;

public partial class PromotionPricesBottomsheet
{
    public PromotionPricesBottomsheet()
    {
        InitializeComponent();
    }
}

public class PromotionPricesBottomsheetModel : BottomSheetPopupViewModel
{
    public PromotionPricesBottomsheetModel(IPopupService popupService, ILibConfig libConfig) :
        base(popupService, libConfig)
    {
    }

    /// <summary>
    /// Has no initializer, so it stays null until a caller assigns it.
    /// </summary>
    public List<ListPromotionHeaderAndValues> ListPromotionDetails { get; set; }
}
