/*
 * Code-behind for a breakage page that reuses TransactionPage unchanged, with a constructor that
 * only loads its compiled XAML layout.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using Microsoft.Maui.Controls.Xaml;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BreakagePage : TransactionPage
{
    public BreakagePage()
    {
        InitializeComponent();
    }
}
