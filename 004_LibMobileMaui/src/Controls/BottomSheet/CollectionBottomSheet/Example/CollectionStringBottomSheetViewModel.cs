/*
 * Example view model that adds nothing to the collection bottom sheet base; its constructor only
 * forwards the popup service and configuration.
 */
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;

namespace LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.Example;

public class CollectionStringBottomSheetViewModel : CollectionBottomSheetViewModel
{
    public CollectionStringBottomSheetViewModel(IPopupService popupService, ILibConfig libConfig) : base(popupService, libConfig)
    {
    }
}
