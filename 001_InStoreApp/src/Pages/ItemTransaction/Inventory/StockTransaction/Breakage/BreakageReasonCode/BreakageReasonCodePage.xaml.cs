/*
 * Reason-code page that inherits all behaviour from ReasonCodePage and supplies only its markup.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageReasonCode;

public partial class BreakageReasonCodePage : ReasonCodePage
{
	public BreakageReasonCodePage()
	{
		// Creates the elements defined in the matching XAML.
		InitializeComponent();
	}
}
