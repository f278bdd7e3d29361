/*
 * Code-behind for the create view that loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.Create;

public partial class CreatePage : ContentView
{
    public CreatePage()
    {
        InitializeComponent();
    }
}
