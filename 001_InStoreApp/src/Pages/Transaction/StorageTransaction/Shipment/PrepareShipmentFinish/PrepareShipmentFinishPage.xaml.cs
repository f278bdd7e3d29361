/*
 * Defines a page that inherits FinishTransactionPage and adds only its XAML loading.
 */
namespace InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentFinish;

public partial class PrepareShimentFinishPage : Pages.ItemTransaction.FinishTransactionPage
{
    public PrepareShimentFinishPage()
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
}
