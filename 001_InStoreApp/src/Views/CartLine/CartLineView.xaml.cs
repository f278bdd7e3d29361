/*
 * Code-behind for a content view whose constructor only loads its XAML layout.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Views.CartLine;

public partial class CartLineView : ContentView
{
    public CartLineView()
    {
        // Builds the controls declared in the paired XAML; without this the view stays empty.
        InitializeComponent();
    }
}
