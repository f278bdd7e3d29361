/*
 * Code-behind for a goods receival page: a partial class whose shown part only builds its
 * XAML-declared content, the rest of its behavior coming from ItemTransactionPage.
 */
using InStoreApp.Pages.Base.ItemTransactionPage.ItemTransactionPageSubpages.SelectItemSubpages.ItemProcurement;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalPage;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceival;

public partial class GoodsReceivalPage : ItemTransactionPage
{
    public GoodsReceivalPage()
    {
        this.InitializeComponent();
    }
}
