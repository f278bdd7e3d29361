/*
 * The constructor only loads the paired XAML; anything more is inherited from DoneTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderDone;

public partial class PurchaseOrderDonePage : DoneTransactionPage
{
    public PurchaseOrderDonePage()
        => InitializeComponent();
}
