using InStoreApp.CustomControls;
using InStoreApp.Models.ItemDetails;

namespace InStoreApp.Views.ItemDetailsPage;
public partial class ItemDetailsItemView : ContentView
{
    public ItemDetailsItemView()
    {
        // Loads the XAML; the add button binds to this view itself, not its BindingContext.
        InitializeComponent();
    }
}
