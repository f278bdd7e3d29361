namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListStart;

public partial class ItemListStartPage : ContentPage
{
    public ItemListStartPage()
    {
        // XAML bindings are compiled for ItemListStartPageModel, so the BindingContext must be
        // that type.
        InitializeComponent();
    }
}
