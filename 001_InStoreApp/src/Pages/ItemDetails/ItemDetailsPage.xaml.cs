namespace InStoreApp.Pages.ItemDetails;

public partial class ItemDetailsPage : ContentPage
{
    public ItemDetailsPage()
    {
        // Bindings are compiled for ItemDetailsPageModel; the item view takes its child view model.
        InitializeComponent();
    }
}
