/*
 * Code-behind for a TransactionPage subclass that adds no logic beyond loading its XAML markup.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer;

public partial class InternalTransferPage : TransactionPage
{
    public InternalTransferPage()
    {
        InitializeComponent();
    }
}
