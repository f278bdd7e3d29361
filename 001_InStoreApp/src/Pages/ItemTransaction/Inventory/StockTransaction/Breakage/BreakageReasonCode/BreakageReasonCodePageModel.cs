/*
 * Lets the user pick both a reason code and an action code for a breakage transaction. On every
 * appearance, both lists for the breakage transaction type are fetched together in the background.
 * The next command is enabled only when both codes are selected; it then hands them to the stock
 * transaction service and opens the breakage page.
 */
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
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

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageReasonCode;

public class BreakageReasonCodePageModel : ReasonCodePageModel, IPageLifecycleAware
{
    private readonly IStockTransactionService _stockTransactionService;
    private readonly IReasonCodeService _reasonCodeService;
    private readonly INavigationService _navigationService;


    public override bool GoNext => SelectedReasonCode != null && SelectedActionCode != null;
    public override string Title { get; set; }
    
    /// <summary>
    /// Saving the two codes before navigating lets the breakage page read them from the service.
    /// </summary>
    public AsyncCommand GoNextCommand => new(async () =>
    {
        if (!GoNext)
            return;

        await _stockTransactionService.SetReasonCode(SelectedReasonCode, SelectedActionCode);
        await _navigationService.NavigateTo<BreakagePageModel>();
    });

    
    public async Task GetReasonCode()
    {
        // A single call returns both lists, so each load replaces them together as a matching
        // pair.
        var (reasonCodes, actionCodes) = await _reasonCodeService.GetReasonAndActionCode(TransactionType.Brkg);
        ReasonCodes = reasonCodes;
        ActionCodes = actionCodes;
    }

    public void OnAppearing()
    {
        // This is not awaited: the page shows at once and the lists fill when the fetch completes.
        GetReasonCode().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
    }
}
