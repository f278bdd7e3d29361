/*
 * Backs the breakage screen of a stock transaction, reusing the shared stock-transaction page
 * model and overriding only its labels and the finish command. Finishing refuses an empty cart
 * with an error popup. Otherwise, inside a loading indicator, it can refresh line prices and
 * totals, then opens the breakage finish page with those totals and the displayed line count.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
public class BreakagePageModel : StockTransactionPageModel
{
    /// <summary>
    /// Kept here as well as being passed to the base constructor, so the finish command can call
    /// the service directly.
    /// </summary>
    private readonly IStockTransactionService _stockTransactionService;

    public BreakagePageModel(TransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(dependencies, stockTransactionService)
    {
        _stockTransactionService = stockTransactionService;
    }

    public override string Title => LanguageService.Instance["Transaction_Breakage"];

    public override string Action => LanguageService.Instance["Action_Amount"];

    /// <summary>
    /// A new command is built on every read of this property.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_Breakage"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // When ShowTotal is false, nothing is recalculated, and the finish page gets whatever
            // TotalPrice and TotalPriceAfterPromotion already hold.
            if (ShowTotal)
            {
                // Line prices are refreshed first so that both totals below are computed from
                // current prices.
                await _stockTransactionService.UpdateCartLinePrices();
                TotalPrice = CalculatePriceOfCart();
                TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
            }
            await _navigationService.NavigateTo<BreakageFinishPageModel>(pagemodel =>
            {
                pagemodel.TotalPrice = TotalPrice;
                pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                // This is the count of displayed lines, which is not necessarily Cart.Lines.Count.
                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
            });
        }); // show loading indicator
    });
}
