/*
 * Code-behind that only loads its XAML layout and relies on DoneTransactionPage for everything
 * else.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone
{
    public partial class InternalUseDonePage : global::InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone.DoneTransactionPage
    {
        public InternalUseDonePage()
        {
            InitializeComponent();
        }
    }
}
