/*
 * Code-behind for a TransactionPage subclass whose constructor only loads the page's XAML-defined
 * layout.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackage;

public partial class GoodsReceivalPackagePage : global::InStoreApp.Pages.Transaction.Base.BaseTransaction.TransactionPage
{
	public GoodsReceivalPackagePage()
	{
		InitializeComponent();
	}
}
