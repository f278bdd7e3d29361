/*
 * Start page for complaints. GoToComplaint opens an empty complaint transaction and moves to the
 * complaint cart page. A scan goes through the base, which adds the item to a new cart and then
 * calls NavigateToTransactionPage here. Both paths navigate under the loading indicator.
 */
using System.Windows.Input;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Services.ItemCode;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreBackend.Contracts.Common;
using AsyncAwaitBestPractices.MVVM;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart;

public class ComplaintStartPageModel : StartTransactionPageModel
{
    /// <summary>
    /// The injected stock transaction service, used here only to open a new complaint transaction.
    /// </summary>
    private IStockTransactionService erq;
    public ComplaintStartPageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(
        dependencies)
    {
        erq = stockTransactionService;
    }
    
    public ICommand GoToComplaint => new AsyncCommand(async () =>
    {
        await PopupService.LoadingIndicator(async () =>
        {
            // Navigation happens only if the service reports the new transaction was created.
            // Otherwise the indicator closes and this page stays.
            if (await erq.NewStockTransaction(TransactionType.Complaint))
            {
                await NavigationService.NavigateTo<ComplaintPageModel>();
            }
        },processTime: 150);
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack();
    });

    /// <summary>
    /// Reached from the base after a scanned item was added to the cart. The navigation task starts
    /// here and is passed to the loading indicator.
    /// </summary>
    public override Task NavigateToTransactionPage()
    {
        return PopupService.LoadingIndicator(NavigationService.NavigateTo<ComplaintPageModel>(), 150);
    }
}
