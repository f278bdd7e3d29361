/*
 * Code-behind for a FinishTransactionPage subclass that only loads its XAML layout.
 */
namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderFinish;

public partial class GoodsReceivalOrderFinishPage : FinishTransactionPage
{
	public GoodsReceivalOrderFinishPage()
	{
		InitializeComponent();
	}
}
