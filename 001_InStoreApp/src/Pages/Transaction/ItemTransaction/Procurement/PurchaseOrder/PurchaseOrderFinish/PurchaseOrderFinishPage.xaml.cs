/*
 * Builds its XAML-defined layout and adds nothing else to the inherited FinishTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderFinish;

public partial class PurchaseOrderFinishPage : FinishTransactionPage
{
    public PurchaseOrderFinishPage()
        => InitializeComponent();
}
