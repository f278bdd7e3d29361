/*
 * Reason-code page whose code adds nothing to ReasonCodePage except loading its XAML-defined
 * layout.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseReasonCode;

public partial class InternalUseReasonCodePage : ReasonCodePage
{
	public InternalUseReasonCodePage()
	{
		// Instantiates the elements described by this page's XAML file.
		InitializeComponent();
	}
}
