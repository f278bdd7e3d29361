/*
 * Code-behind for a stock adjustment page that adds no logic of its own; its behavior is inherited
 * from TransactionPage.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using Microsoft.Maui.Controls.Xaml;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStock;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AdjustStockPage : TransactionPage
{
    public AdjustStockPage()
    {
        // Builds the controls declared in the page's XAML, which is compiled at build time because
        // of the XamlCompilation attribute.
        InitializeComponent();
    }
}
