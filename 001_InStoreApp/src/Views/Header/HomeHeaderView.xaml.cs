/*
 * Code-behind for a header view that only loads its paired XAML layout.
 */
namespace InStoreApp.Views.Header;

public partial class HomeHeaderView : ContentView
{
    public HomeHeaderView()
    {
        InitializeComponent();
    }
}
