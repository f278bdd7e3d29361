/*
 * XAML code-behind page extending TransactionPage; its constructor only calls InitializeComponent,
 * which builds the content declared in the paired markup.
 */
using global::InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.ItemTransaction.Shipment.PrepareShipment;

public partial class PrepareShipmentPage : TransactionPage
{
    public PrepareShipmentPage()
    {
        InitializeComponent();
    }
}
