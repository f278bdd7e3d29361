/*
 * Code-behind that loads its XAML layout, leaving any transaction behaviour to the TransactionPage
 * base.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder;

public partial class PurchaseOrderPage : TransactionPage
{
    public PurchaseOrderPage()
        => InitializeComponent();
}
