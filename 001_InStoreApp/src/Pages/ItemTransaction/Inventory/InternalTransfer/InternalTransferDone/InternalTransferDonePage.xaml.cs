/*
 * Code-behind for a DoneTransactionPage subclass; any behaviour beyond its XAML layout is
 * inherited from that base.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone;

public partial class InternalTransferDonePage : DoneTransactionPage
{
    public InternalTransferDonePage()
    {
        InitializeComponent();
    }
}
