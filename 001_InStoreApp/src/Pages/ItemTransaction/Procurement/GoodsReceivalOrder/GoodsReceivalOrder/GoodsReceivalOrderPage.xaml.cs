/*
 * Code-behind for a TransactionPage subclass whose constructor only loads the page's XAML-defined
 * layout.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrder;

public partial class GoodsReceivalOrderPage : global::InStoreApp.Pages.Transaction.Base.BaseTransaction.TransactionPage
{
	public GoodsReceivalOrderPage()
	{
		InitializeComponent();
	}
}
