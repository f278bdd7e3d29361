using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bottomsheets.ScanStore
{
    public partial class ScanStoreBottomsheet : BottomSheetPopup
    {
        /// <summary>
        /// Layout and bindings come entirely from the XAML; no extra setup here.
        /// </summary>
        public ScanStoreBottomsheet()
        {
            InitializeComponent();
        }
    }
}
