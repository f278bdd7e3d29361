/*
 * Code-behind for the finishing step of a stock adjustment, built on FinishTransactionPage; its
 * constructor only loads the XAML-defined view.
 */
using Microsoft.Maui.Controls.Xaml;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStockFinish;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AdjustStockFinishPage : FinishTransactionPage
{
	public AdjustStockFinishPage()
	{
		InitializeComponent();
	}
}
