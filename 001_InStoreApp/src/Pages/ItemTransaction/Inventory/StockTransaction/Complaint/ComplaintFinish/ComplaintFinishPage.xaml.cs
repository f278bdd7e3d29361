namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish;

public partial class ComplaintFinishPage : FinishTransactionPage
{
    public ComplaintFinishPage()
    {
        // The XAML root maps FinishTransactionPage to InStoreApp.Pages.ItemTransaction, so both
        // declarations must name the same base.
        InitializeComponent();
    }
}
