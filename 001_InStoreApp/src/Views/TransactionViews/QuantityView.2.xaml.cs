using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;

namespace InStoreApp.Views.TransactionViews;

public partial class QuantityView
{
	/// <summary>
	/// Layout, bindings and commands for one ItemCartLineModel are defined in QuantityView.xaml.
	/// </summary>
	public QuantityView()
	{
		InitializeComponent();
	}
}
