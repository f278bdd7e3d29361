/*
 * Code-behind for a XAML page built on DoneTransactionPage; the constructor only loads its markup.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone;

public partial class ComplaintDonePage : InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage
{
    public ComplaintDonePage()
    {
        InitializeComponent();
    }
}
