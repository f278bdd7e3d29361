/*
 * Sets up a cart line view whose XAML layout binds to the view's own members.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Services.Pipeline;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Services.Navigation;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace InStoreApp.Views.TransactionViews;

public partial class ItemCartLineView : ContentView
{

    public ItemCartLineView()
    {
        InitializeComponent();
        // Setting itself as context replaces any context inherited from a parent, so bindings in
        // the loaded layout read this view's properties.
        this.BindingContext = this;
    }
}
