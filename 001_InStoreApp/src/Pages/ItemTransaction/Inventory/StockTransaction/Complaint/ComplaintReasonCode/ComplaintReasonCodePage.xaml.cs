/*
 * Code-behind that relies entirely on ReasonCodePage; its constructor only loads the XAML layout.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintReasonCode;

public partial class ComplaintReasonCodePage : ReasonCodePage
{
	public ComplaintReasonCodePage()
	{
		// Generated from the XAML, this builds the page's declared content.
		InitializeComponent();
	}
}
