/*
 * Code-behind that only loads its XAML layout onto the FinishTransactionPage base.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish
{
    public partial class InternalUseFinishPage : FinishTransactionPage
    {
        public InternalUseFinishPage()
        {
            // Creates the controls the XAML declares.
            InitializeComponent();
        }
    }
}
