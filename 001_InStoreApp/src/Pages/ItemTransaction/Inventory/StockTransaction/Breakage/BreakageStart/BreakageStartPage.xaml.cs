/*
 * Breakage start page derives directly from ContentPage, so it has no shared transaction base
 * page.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageStart;

public partial class BreakageStartPage : ContentPage
{
    #region Public Functions

    public BreakageStartPage()
    {
        InitializeComponent();
    }

    #endregion
}
