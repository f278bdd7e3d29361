/*
 * Code-behind for a XAML page deriving directly from ContentPage rather than a transaction base.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart;

public partial class ComplaintStartPage : Microsoft.Maui.Controls.ContentPage
{
    public ComplaintStartPage()
    {
        InitializeComponent();
    }
}
