/*
 * Code-behind for the count group selection bottom sheet; its constructor only loads the XAML
 * layout.
 */
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bootomsheets.SelectCountGroup;

public partial class SelectCountGroupBottomsheet : CollectionBottomSheetPopup
{

    public SelectCountGroupBottomsheet()
	{
		InitializeComponent();
    }
}
