/*
 * Code-behind that only loads its paired XAML layout; any behaviour comes from
 * FinishTransactionPage.
 */
using InStoreApp.Pages.ItemTransaction;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualFinish;

public partial class GoodsReceivalManualFinishPage : FinishTransactionPage
{
    public GoodsReceivalManualFinishPage()
        => InitializeComponent();
}
