/*
 * Breakage finish page code-behind: it loads its XAML layout and inherits the rest from
 * FinishTransactionPage.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish;

public partial class BreakageFinishPage : FinishTransactionPage
{
    #region Public Functions

    public BreakageFinishPage()
    {
        InitializeComponent();
    }

    #endregion
}
