/*
 * Start page for breakage. The user either opens an empty breakage transaction with GoToBreakage,
 * or scans an item, which the base adds to a new cart before calling NavigateToTransactionPage
 * here. Both routes end on the breakage cart page under the loading indicator.
 */
using System.Windows.Input;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreBackend.Contracts.Common;
using AsyncAwaitBestPractices.MVVM;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageStart;

public class BreakageStartPageModel : StartTransactionPageModel
{
    /// <summary>
    /// The injected stock transaction service, used here only to open a new breakage transaction.
    /// </summary>
    private IStockTransactionService etr;
    public BreakageStartPageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(
        dependencies)
    {
        etr = stockTransactionService;
    }
    
    public ICommand GoToBreakage => new AsyncCommand(async () =>
    {
        await PopupService.LoadingIndicator(async () =>
        {
            // The cart page opens only when the service reports that the new transaction was
            // created. Otherwise the indicator closes and this page stays.
            if (await etr.NewStockTransaction(TransactionType.Breakage))
            {
                await NavigationService.NavigateTo<BreakagePageModel>();
            }
        },processTime: 150);
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack();
    });

    /// <summary>
    /// Called by the base after a scanned item was added. The navigation task starts here and is
    /// then handed to the loading indicator.
    /// </summary>
    public override Task NavigateToTransactionPage()
    {
        return PopupService.LoadingIndicator(NavigationService.NavigateTo<BreakagePageModel>(), 150);
    }
}
