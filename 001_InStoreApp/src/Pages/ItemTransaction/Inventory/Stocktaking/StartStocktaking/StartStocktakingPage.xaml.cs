/*
 * Code-behind for a content page whose constructor only builds the layout declared in its XAML.
 */
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.StartStocktaking;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.StartStocktaking;

public partial class StartStocktakingPage : ContentPage
{
	public StartStocktakingPage()
	{
		InitializeComponent();
	}
}
