/*
 * Code-behind for a MAUI content page whose constructor only loads its XAML-declared layout.
 */
using CommunityToolkit.Maui;
using InStoreApp.Services.Language;


namespace InStoreApp.Pages.StoreSelection
{
    public partial class StoreSelectionPage : ContentPage
    {
        
        public StoreSelectionPage()
        {
            InitializeComponent();          
        }
    }
}
