
/*
 * Code-behind for a FinishTransactionPage subclass whose constructor only loads its XAML markup.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish;

public partial class InternalTransferFinishPage : FinishTransactionPage
{
    public InternalTransferFinishPage()
    {
        InitializeComponent();
    }
}
