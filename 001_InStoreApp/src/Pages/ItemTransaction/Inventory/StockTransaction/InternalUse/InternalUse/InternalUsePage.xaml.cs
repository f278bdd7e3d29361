/*
 * Code-behind for a XAML page built on the shared TransactionPage base.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;

public partial class InternalUsePage : InStoreApp.Pages.Transaction.Base.BaseTransaction.TransactionPage
{
    public InternalUsePage()
    {
        // InitializeComponent is generated from the XAML and builds the declared controls.
        InitializeComponent();
    }
}
