/*
 * Swaps in a matching child view whenever the binding context changes: item lines get an item
 * view, storage lines a storage view.
 */
using InStoreApp.Models.Cart;

namespace InStoreApp.Views.TransactionViews;
public partial class CartLineView : ContentView
{
    public CartLineView()
    {
        InitializeComponent();

        BindingContextChanged += OnBindingContextChanged;
    }

    private void OnBindingContextChanged(object? sender, EventArgs e)
    {
        switch (BindingContext)
        {
            case ItemCartLineModel:
                Content = new ItemCartLineView();
                break;
            case StorageCartLineModel:
                Content = new StorageCartLineView();
                break;
            // Other contexts, including null, keep the current content unchanged.
            default:
                break;
        }
    }
}
