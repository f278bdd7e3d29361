/*
 * Code-behind for a MAUI content view whose layout is declared in XAML.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Views.TransactionViews;

public partial class ItemCartLineView : ContentView
{
    public ItemCartLineView()
    {
        // Builds the XAML-declared controls, so it must run before any are used.
        InitializeComponent();
    }
}
