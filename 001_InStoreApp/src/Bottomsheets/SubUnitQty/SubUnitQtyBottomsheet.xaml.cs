/*
 * Bottom sheet whose entry, on gaining focus, has all its text selected through the dispatcher
 * while the sheet grows to 80 percent height.
 */
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using LibMobileMaui.Controls.BottomSheet;

namespace InStoreApp.Bottomsheets.SubUnitQty;

public partial class SubUnitQtyBottomsheet : BottomSheetPopup
{
    public SubUnitQtyBottomsheet()
    {
        InitializeComponent();
    }

    private void NoUnderlineEntry_Focused(object sender, FocusEventArgs e)
    {
        var entry = sender as Entry;
        if (entry != null)
        {
            // Not awaited, so the focus handler returns at once and the height change below does
            // not wait for the selection.
            SelectText(entry).SafeFireAndForget();
        }
        HeightPercentage = 80;
    }

    public async Task SelectText(Entry entry)
    {
        await Dispatcher.DispatchAsync(() =>
        {
            entry.CursorPosition = 0;
            // Null text yields a selection length of 0.
            entry.SelectionLength = entry.Text?.Length ?? 0;
        });
    }
}
