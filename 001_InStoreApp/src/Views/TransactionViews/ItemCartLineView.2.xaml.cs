using Microsoft.Maui.Controls;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Models.Cart;

namespace InStoreApp.Views.TransactionViews;

public partial class ItemCartLineView : ContentView
{
    /// <summary>
    /// Bindings resolve commands from the ancestor ItemTransactionPageModel, so host this view
    /// inside that page.
    /// </summary>
    public ItemCartLineView()
    {
        InitializeComponent();
    }
}
