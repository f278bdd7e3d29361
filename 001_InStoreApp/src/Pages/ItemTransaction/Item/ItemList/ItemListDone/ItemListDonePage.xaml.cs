/*
 * Loads the XAML of the item list's done step, a DoneTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListDone;

public partial class ItemListDonePage : DoneTransactionPage
{
    public ItemListDonePage()
    {
        InitializeComponent();
    }
}
