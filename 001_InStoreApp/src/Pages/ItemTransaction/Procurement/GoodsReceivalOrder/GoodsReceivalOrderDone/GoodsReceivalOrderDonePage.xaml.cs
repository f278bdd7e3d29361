/*
 * Code-behind for a DoneTransactionPage subclass; its constructor only builds the controls
 * declared in XAML.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone;

public partial class GoodsReceivalOrderDonePage : global::InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage
{
	public GoodsReceivalOrderDonePage()
	{
		InitializeComponent();
	}
}
