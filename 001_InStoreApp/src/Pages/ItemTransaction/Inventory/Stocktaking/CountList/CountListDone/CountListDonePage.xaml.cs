/*
 * Code-behind for a DoneTransactionPage subclass whose constructor only builds its XAML-defined
 * layout.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;

public partial class CountListDonePage : DoneTransactionPage
{
    public CountListDonePage()
    {
        InitializeComponent();
    }
}
