/*
 * Code-behind for a plain ContentPage with no transaction base class; it only loads its XAML.
 */
namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferStart;

public partial class InternalTransferStartPage : ContentPage
{
    public InternalTransferStartPage()
    {
        InitializeComponent();
    }
}
