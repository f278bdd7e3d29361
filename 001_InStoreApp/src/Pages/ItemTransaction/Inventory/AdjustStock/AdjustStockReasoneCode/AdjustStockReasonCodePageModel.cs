/*
 * Lets the user pick a reason code for a stock adjustment. Each time the page appears, the codes
 * for the adjustment transaction type are fetched in the background into the base class's
 * ReasonCodes. Once a reason code is selected, the next command stores it with the adjustment
 * service and then opens the adjustment page. Action codes are hidden and not needed here.
 */
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStock;
using InStoreApp.Pages.ItemTransaction.Base.BaseReasonCode;
using InStoreApp.Services;
using LibMobileMaui.Infrastructure.NavigationService;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.AdjustStock;
using InStoreApp.Services.ReasonCode;
using InStoreBackend.Contracts.Common;
using LibMobileMaui.Infrastructure.BusyState;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockReasoneCode;

public class AdjustStockReasonCodePageModel : ReasonCodePageModel, IPageLifecycleAware
{
    private readonly IAdjustStockService _adjustStockService;
    private readonly IReasonCodeService _reasonCodeService;
    private readonly INavigationService _navigationService;


    public AdjustStockReasonCodePageModel(IAdjustStockService adjustStockService, INavigationService navigationService, IReasonCodeService reasonCodeService) : base(navigationService)
    {
        _adjustStockService = adjustStockService;
        _reasonCodeService = reasonCodeService;
        _navigationService = navigationService;
    }

    /// <summary>
    /// A reason code alone is enough to continue, because action codes are hidden on this page.
    /// </summary>
    public override bool GoNext => SelectedReasonCode != null;
    public override bool ShowActionCode => false;
    
    public override AsyncCommand GoNextCommand => new(async () =>
    {
        if (!GoNext)
            return;

        // The code is stored before navigating so that the adjustment page works with the chosen
        // reason.
        await _adjustStockService.SetReasonCode(SelectedReasonCode);
        await _navigationService.NavigateTo<AdjustStockPageModel>();
    });

    
    public async Task GetReasonCode()
    {
        ReasonCodes = await _reasonCodeService.GetReasonCode(TransactionType.Adj);
    }

    public void OnAppearing()
    {
        // This is not awaited: the page shows at once and the list fills when the fetch ends. The
        // list reloads on every appearance.
        GetReasonCode().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
    }
}
