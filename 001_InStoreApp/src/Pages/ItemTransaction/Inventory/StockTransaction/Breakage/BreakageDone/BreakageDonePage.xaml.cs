/*
 * Breakage done page code-behind: it only loads its XAML layout, and other behaviour comes from
 * DoneTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone;

public partial class BreakageDonePage : DoneTransactionPage
{
    #region Public Functions

    public BreakageDonePage()
    {
        // Builds the page from its paired XAML, so named elements exist only after this call.
        InitializeComponent();
    }

    #endregion
}
