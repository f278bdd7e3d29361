/*
 * Code-behind for a DoneTransactionPage subclass; its constructor only builds the controls
 * declared in XAML.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageDone;

public partial class GoodsReceivalPackageDonePage : global::InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage
{
	public GoodsReceivalPackageDonePage()
	{
		InitializeComponent();
	}
}
