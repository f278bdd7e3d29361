/*
 * Partial popup whose constructor only builds the layout declared in its XAML.
 */
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;

namespace InStoreApp.Bottomsheets.ItemSearch;

public partial class ItemSearchBottomsheet : CollectionBottomSheetPopup
{
    public ItemSearchBottomsheet()
    {
        InitializeComponent();
    }
}
