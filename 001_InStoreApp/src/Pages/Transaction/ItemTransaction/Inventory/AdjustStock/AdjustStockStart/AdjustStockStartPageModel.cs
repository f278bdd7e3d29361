/*
 * Starts a stock adjustment. It checks that the required reason codes exist, asks the service to
 * create a new adjustment and opens the adjustment page. If the cart is still empty, it then opens
 * item search. NavigateToTransactionPage goes to the same page without checking reason codes or
 * creating an adjustment.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ItemSearch;
using InStoreApp.Infrastructure.Constants;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStock;
using InStoreApp.Services.ItemTransaction.AdjustStock;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockStart;

public class AdjustStockStartPageModel : StartTransactionPageModel
{
    private readonly IAdjustStockService _stockAdjustmentService;

    public AdjustStockStartPageModel(TransactionPageDependencies dependencies,
        IAdjustStockService stockAdjustmentService)
        : base(dependencies, TransactionType.StockAdjustment)
    {
        _stockAdjustmentService = stockAdjustmentService;
    }

    public ICommand GoToStockAdjustment => new AsyncCommand(async () =>
    {
        var cartCreated = false;
        // Without the required reason codes no adjustment is created, and the user sees a problem
        // popup.
        if (!await ReasonCodeService.ContainsRequiredCodes(TransactionType.StockAdjustment))
        {
            await PopupService.DisplayInformationPopup(
                LanguageService.Instance["ThereWasAProblem"],
                LanguageService.Instance["MissingActionOrReasonCode_Description"],
                LanguageService.Instance["Close"],
                true);
            return;
        }

        var isAdjustmentCreated = await _stockAdjustmentService.NewStockAdjustment();

        if (isAdjustmentCreated)
        {
            await NavigationService.NavigateTo<AdjustStockPageModel>(null, true);
            cartCreated = true;
        }

        // If the service reports that no adjustment was created, the user stays on this page with
        // no message.
        if (!cartCreated)
        {
            return;
        }

        // The search sheet opens only for an empty cart, after a 50 ms pause that follows
        // navigation. It preselects the first sorting option, so at least one option must exist.
        if (AppState.Cart.State.Lines.Count == 0)
        {
            await Task.Delay(50);
            await PopupService.PushAsync<ItemSearchBottomsheetModel>(pageModel =>
            {
                pageModel.ResultsText = LanguageService.Instance["Results"];
                pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
            }, true);
        }
    });

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack(true);
    });

    public override Task NavigateToTransactionPage()
    {
        return PopupService.LoadingIndicator(async () =>
        {
            await NavigationService.NavigateTo<AdjustStockPageModel>(null, true);
        });
    }
}
