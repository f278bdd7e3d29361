/*
 * Code-behind for the goods receival finish step. It inherits its behavior from
 * FinishTransactionPage and here only loads its own XAML content.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using InStoreApp.Pages.Base;
using InStoreApp.Pages.Base.ItemTransactionPage.ItemTransactionPageSubpages.SelectItemSubpages.ItemProcurement;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionFinished;
using InStoreApp.ViewModels.ItemTransaction.Base.BaseTransactionFinished;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalFinish;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalFinish.GoodsReceivalFinishSubViewModels;
using InStoreApp.ViewModels.RequestItem.Base;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival;

public partial class GoodsReceivalFinishPage : FinishTransactionPage
{
	public GoodsReceivalFinishPage()
	{
        // Builds the element tree described in the matching XAML; without this call the page would
        // show none of its declared content.
        InitializeComponent();
	}
}
