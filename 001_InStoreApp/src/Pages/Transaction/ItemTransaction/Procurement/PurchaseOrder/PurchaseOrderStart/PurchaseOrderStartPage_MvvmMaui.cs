/*
 * A MAUI page whose constructor only builds its declared content.
 */
namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderStart;

public partial class PurchaseOrderStartPage : global::Microsoft.Maui.Controls.ContentPage
{

	public PurchaseOrderStartPage()
	{
		// Builds the page's controls; code that touches them must follow this call.
		InitializeComponent();
	}
}
