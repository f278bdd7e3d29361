/*
 * A bottom sheet popup whose parameterless constructor only calls InitializeComponent to set up
 * its components.
 */
namespace InStoreApp.Bottomsheets.ItemDetails
{
    public partial class ItemDetailsBottomSheet : global::LibMobileMaui.Controls.BottomSheet.BottomSheetPopup
    {
        public ItemDetailsBottomSheet()
        {
            InitializeComponent();
        }
    }
}
