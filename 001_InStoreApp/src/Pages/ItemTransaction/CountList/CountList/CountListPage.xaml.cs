/*
 * A TransactionPage subclass whose constructor only builds the page from its XAML markup.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.ItemTransaction.CountList.CountList;

public partial class CountListPage : TransactionPage
{
    public CountListPage()
    {
        InitializeComponent();
    }
}
