/*
 * Lets the user pick a reason code and an action code for an internal use transaction. On every
 * appearance, both lists for the internal use transaction type are fetched together in the
 * background. The next command continues only when both codes are selected; it then passes them to
 * the stock transaction service and opens the internal use page.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;
using InStoreApp.Services;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.ReasonCode;
using InStoreBackend.Contracts.Common;
using LibMobileMaui.Infrastructure.BusyState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseReasonCode;

public class InternalUseReasonCodePageModel : ReasonCodePageModel, IPageLifecycleAware
{
    private readonly IStockTransactionService _stockTransactionService;
    private readonly IReasonCodeService _reasonCodeService;
    private readonly INavigationService _navigationService;
   
   
    public override bool GoNext => SelectedReasonCode != null && SelectedActionCode != null;
    public override string Title { get; set; }
    /// <summary>
    /// Both codes are saved before navigating so that the internal use page can read them from the
    /// service. Without a selected pair, the command returns without doing anything.
    /// </summary>
    public AsyncCommand GoNextCommand => new(async () =>
    {
        if (!GoNext)
            return;
                
        await _stockTransactionService.SetReasonCode(SelectedReasonCode, SelectedActionCode);
        await _navigationService.NavigateTo<InternalUsePageModel>();
    });

    
    public async Task GetReasonCode()
    {
        // A single call returns both lists, so each load replaces them together as a pair.
        var (reasonCodes, actionCodes) = await _reasonCodeService.GetReasonAndActionCode(TransactionType.Flu);
        ReasonCodes = reasonCodes;
        ActionCodes = actionCodes;
    }

    public void OnAppearing()
    {
        // This is not awaited: the page appears at once and the lists fill when the fetch
        // completes.
        GetReasonCode().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
    }
}
