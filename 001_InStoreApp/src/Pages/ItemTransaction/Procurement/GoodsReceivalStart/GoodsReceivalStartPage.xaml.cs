namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalStart;

public partial class GoodsReceivalStartPage : ContentPage
{
    public GoodsReceivalStartPage()
    {
        // XAML bindings are compiled for GoodsReceivalStartPageModel, so the BindingContext must
        // be that type.
        InitializeComponent();
    }
}
