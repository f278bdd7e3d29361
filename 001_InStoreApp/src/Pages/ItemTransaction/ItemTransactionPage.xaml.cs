/*
 * Code-behind for a XAML content page that only loads its markup.
 */
namespace InStoreApp.Pages.ItemTransaction;

public partial class ItemTransactionPage : ContentPage
{
    public ItemTransactionPage()
    {
        // Builds the controls declared in the page's XAML.
        InitializeComponent();
    }
}
