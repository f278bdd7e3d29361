/*
 * Code-behind for the page shown when a goods receival is done. Its shown part declares only a
 * constructor that loads the controls from its XAML markup, and all other page behavior comes from
 * DoneTransactionPage.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using InStoreApp.Pages.Base.ItemTransactionPage.ItemTransactionPageSubpages.SelectItemSubpages.ItemProcurement;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceival;
using InStoreApp.ViewModels.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalDone;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalFinish;
using InStoreApp.ViewModels.ItemTransaction.ProcurementViewModels.GoodsReceivalStuffs.GoodsReceivalFinish.GoodsReceivalFinishSubViewModels;
using InStoreApp.ViewModels.RequestItem.Base;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalDone;

public partial class GoodsReceivalDonePage : DoneTransactionPage
{
	public GoodsReceivalDonePage()
	{
		// InitializeComponent is generated from the paired XAML file. It must run in the
		// constructor before any element declared there is touched.
		InitializeComponent();
    }
}
