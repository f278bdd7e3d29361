/*
 * Code-behind for a DoneTransactionPage subclass; any behaviour beyond its XAML layout is
 * inherited from that base.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone;

public partial class CountGroupDonePage : DoneTransactionPage
{
    public CountGroupDonePage()
    {
        InitializeComponent();
    }
}
