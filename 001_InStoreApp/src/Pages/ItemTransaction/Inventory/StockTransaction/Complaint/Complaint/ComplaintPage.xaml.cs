/*
 * Code-behind for a XAML page built on the shared TransactionPage base.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;

public partial class ComplaintPage : InStoreApp.Pages.Transaction.Base.BaseTransaction.TransactionPage
{
    public ComplaintPage()
    {
        InitializeComponent();
    }
}
