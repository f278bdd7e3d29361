/*
 * Code-behind for a TransactionPage subclass whose constructor only loads the page's XAML-defined
 * layout.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManual;

public partial class GoodsReceivalManualPage : global::InStoreApp.Pages.Transaction.Base.BaseTransaction.TransactionPage
{
	public GoodsReceivalManualPage()
	{
		InitializeComponent();
	}
}
