/*
 * Code-behind for the manual goods receipt finish page; it only loads its XAML-defined layout.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual;

public partial class GoodsReceivalManualFinishPage : FinishTransactionPage
{
    public GoodsReceivalManualFinishPage()
    {
        InitializeComponent();
    }
}
