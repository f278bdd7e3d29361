/*
 * Reuses ReasonCodePage unchanged, adding only the loading of this page's own XAML markup.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockReasoneCode;

public partial class AdjustStockReasonCodePage : ReasonCodePage
{
	public AdjustStockReasonCodePage()
	{
		// Builds the controls declared in the paired XAML file.
		InitializeComponent();
	}
}
