namespace InStoreApp.Pages.ItemTransaction.Shipment.PrepareShipmentStart;

public partial class PrepareShipmentStartPage : ContentPage
{
    public PrepareShipmentStartPage()
    {
        // XAML bindings are compiled for PrepareShipmentStartPageModel, so the BindingContext
        // must be that type.
        InitializeComponent();
    }
}
