/*
 * Code-behind for a FinishTransactionPage subclass whose constructor only loads its XAML layout.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageFinish;

public partial class GoodsReceivalPackageFinishPage : FinishTransactionPage
{
	public GoodsReceivalPackageFinishPage()
	{
		InitializeComponent();
	}
}
