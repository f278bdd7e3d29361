/*
 * Loads the item list page's XAML, whose root must stay TransactionPage.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemList;

public partial class ItemListPage : TransactionPage
{
    public ItemListPage()
    {
        InitializeComponent();
    }
}
