/*
 * Plain ContentPage code-behind with no logic beyond loading its XAML.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseStart
{
    public partial class InternalUseStartPage : global::Microsoft.Maui.Controls.ContentPage
    {
        public InternalUseStartPage()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
