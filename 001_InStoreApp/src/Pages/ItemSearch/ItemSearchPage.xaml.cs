namespace InStoreApp.Pages.ItemSearch;

public partial class ItemSearchPage : ContentPage
{
    public ItemSearchPage()
    {
        // Bindings are compiled for BaseItemSearchPageModel, so any search variant can drive it.
        InitializeComponent();
    }
}
