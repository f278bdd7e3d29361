/*
 * Start page for internal use. GoToInternalUse asks the stock transaction service for a new, empty
 * internal use transaction and opens the internal use cart page if that succeeds. A scanned item
 * takes the base path instead: the item is resolved and added to a new cart, then
 * NavigateToTransactionPage here opens the same cart page. Both routes wait under the loading
 * indicator, and GoBackCommand simply returns to the previous page.
 */
using System.Windows.Input;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish;
using InStoreApp.Pages.Common;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using AsyncAwaitBestPractices.MVVM;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseStart;

public class InternalUseStartPageModel : StartTransactionPageModel
{
    /// <summary>
    /// The injected stock transaction service, used here only to open a new internal use
    /// transaction.
    /// </summary>
    private IStockTransactionService epp;
    public InternalUseStartPageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(
        dependencies)
    {
        epp = stockTransactionService;
    }
    
    public ICommand GoToInternalUse => new AsyncCommand(async () =>
    {
        await PopupService.LoadingIndicator(async () =>
        {
            // The cart page opens only when the service reports the new internal use transaction
            // was created. Otherwise the indicator closes and nothing changes.
            if (await epp.NewStockTransaction(TransactionType.InternalUse))
            {
                await NavigationService.NavigateTo<InternalUsePageModel>();
            }
        },processTime: 150);
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack();
    });

    /// <summary>
    /// Called by the base once a scanned item is in the cart. The navigation task starts
    /// immediately and is then awaited through the loading indicator.
    /// </summary>
    public override Task NavigateToTransactionPage()
    {
        return PopupService.LoadingIndicator(NavigationService.NavigateTo<InternalUsePageModel>(), 150);
    }
}
