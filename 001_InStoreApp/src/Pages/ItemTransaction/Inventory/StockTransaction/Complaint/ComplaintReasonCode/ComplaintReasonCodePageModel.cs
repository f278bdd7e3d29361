/*
 * Lets the user pick a reason code and an action code for a complaint transaction. On every
 * appearance, both lists for the complaint transaction type are fetched together in the
 * background. The next command proceeds only when both codes are selected; it stores them with the
 * stock transaction service and opens the complaint page.
 */
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.ReasonCode;
using InStoreBackend.Contracts.Common;
using LibMobileMaui.Infrastructure.BusyState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintReasonCode;

public class ComplaintReasonCodePageModel : ReasonCodePageModel, IPageLifecycleAware
{
    private readonly IStockTransactionService _stockTransactionService;
    private readonly IReasonCodeService _reasonCodeService;
    private readonly INavigationService _navigationService;
   
   
    public override bool GoNext => SelectedReasonCode != null && SelectedActionCode != null;
    public override string Title { get; set; }
    /// <summary>
    /// Storing both codes before navigating lets the complaint page read them from the service.
    /// Without a selected pair, the command does nothing.
    /// </summary>
    public AsyncCommand GoNextCommand => new(async () =>
    {
        if (!GoNext)
            return;
                
        await _stockTransactionService.SetReasonCode(SelectedReasonCode, SelectedActionCode);
        await _navigationService.NavigateTo<ComplaintPageModel>();
    });

    
    public async Task GetReasonCode()
    {
        // A single call returns both lists, so each load replaces them together as a pair.
        var (reasonCodes, actionCodes) = await _reasonCodeService.GetReasonAndActionCode(TransactionType.Cmpl);
        ReasonCodes = reasonCodes;
        ActionCodes = actionCodes;
    }

    public void OnAppearing()
    {
        // This is not awaited: the page shows at once and the lists fill in later.
        GetReasonCode().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
    }
}
