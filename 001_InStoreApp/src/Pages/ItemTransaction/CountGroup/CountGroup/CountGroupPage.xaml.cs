/*
 * A TransactionPage subclass whose constructor only builds the page from its XAML markup.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransaction;

namespace InStoreApp.Pages.ItemTransaction.CountGroup.CountGroup;

public partial class CountGroupPage : TransactionPage
{
    public CountGroupPage()
    {
        InitializeComponent();
    }
}
