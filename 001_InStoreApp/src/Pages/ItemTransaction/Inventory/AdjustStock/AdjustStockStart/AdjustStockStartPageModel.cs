/*
 * Opens a stock adjustment from its start page. GoToStockAdjustment asks IAdjustStockService for a
 * new adjustment inside a loading indicator and opens the adjustment page only if that call
 * returns true. NavigateToTransactionPage opens the same page directly, and GoBackCommand returns
 * to the previous page.
 */
using CommunityToolkit.Maui.Layouts;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Bottomsheets.StoreSearch;
using InStoreApp.Models.Item;
using InStoreApp.Models.Store;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStock;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockStart
{
    public class AdjustStockStartPageModel : StartTransactionPageModel
    {
        private IAdjustStockService _stockAdjustmentService;

        public AdjustStockStartPageModel(ItemTransactionPageDependencies dependencies, IAdjustStockService stockAdjustmentService) : base(dependencies)
        {
            _stockAdjustmentService = stockAdjustmentService;
        }

        public ICommand GoToStockAdjustment => new AsyncCommand(async () => 
            await PopupService.LoadingIndicator(async () =>
            {
                // A false result skips navigation and leaves the user on the start page.
                if (await _stockAdjustmentService.NewStockAdjustment())
                {
                    await NavigationService.NavigateTo<AdjustStockPageModel>();
                }
            }, 150));

        public virtual ICommand GoBackCommand => new AsyncCommand(async () => 
            await NavigationService.GoBack(true)
        );

        public override Task NavigateToTransactionPage()
        {
            // Unlike GoToStockAdjustment, this path calls no service method before navigating, so
            // nothing new is requested from IAdjustStockService here.
            return PopupService.LoadingIndicator(() => NavigationService.NavigateTo<AdjustStockPageModel>(), 150);
        }
    }
}
