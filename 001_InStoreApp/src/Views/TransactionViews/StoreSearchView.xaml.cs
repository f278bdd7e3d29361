/*
 * Code-behind that only loads the view's XAML layout.
 */
namespace InStoreApp.Views.TransactionViews
{
    public partial class StoreSearchView : ContentView
    {
        public StoreSearchView()
        {
            InitializeComponent();
        }
    }
}
