/*
 * Code-behind for a DoneTransactionPage subclass; its constructor only builds the controls
 * declared in XAML.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;

public partial class GoodsReceivalManualDonePage : global::InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage
{
	public GoodsReceivalManualDonePage()
	{
		InitializeComponent();
	}
}
