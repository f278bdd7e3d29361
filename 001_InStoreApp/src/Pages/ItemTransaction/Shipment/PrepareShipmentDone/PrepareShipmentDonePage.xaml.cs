/*
 * Code-behind page extending DoneTransactionPage; its constructor only calls InitializeComponent,
 * which builds the content declared in the paired XAML.
 */
using global::InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Shipment.PrepareShipmentDone;

public partial class PrepareShipmentDonePage : DoneTransactionPage
{
    public PrepareShipmentDonePage()
    {
        InitializeComponent();
    }
}
