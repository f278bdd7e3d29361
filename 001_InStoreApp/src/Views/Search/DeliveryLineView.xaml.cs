/*
 * Code-behind for a MAUI content view whose layout is defined in XAML compiled at build time.
 */
using InStoreApp.Models.Procurement;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace InStoreApp.Views.Search;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeliveryLineView : ContentView
{
    public DeliveryLineView()
    {
        // Loads the XAML-declared layout into this view; without this call the view stays empty.
        InitializeComponent();
    }
}
