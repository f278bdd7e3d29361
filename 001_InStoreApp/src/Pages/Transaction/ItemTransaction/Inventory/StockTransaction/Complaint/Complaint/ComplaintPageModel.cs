/*
 * Drives the item entry page of a complaint transaction. The stock transaction base handles the
 * cart, and this class adds the complaint title, the amount action label and the step to the
 * complaint finish page. FinishCartCommand refuses an empty cart and refreshes prices and totals
 * when totals are shown. It then hands both totals and the displayed line count to the finish page
 * model.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;

public class ComplaintPageModel : StockTransactionPageModel
{
    private readonly IStockTransactionService _stockTransactionService;

    public ComplaintPageModel(TransactionPageDependencies dependencies, IStockTransactionService stockTransactionService)
        : base(dependencies, stockTransactionService)
    {
        _stockTransactionService = stockTransactionService;
    }

    public override string Title => LanguageService.Instance["Transaction_Complaint"];
    public override string Action => LanguageService.Instance["Action_Amount"];

    public override AsyncCommand FinishCartCommand =>
        new AsyncCommand(async () =>
        {
            // An empty cart shows the complaint-specific error message and stops before any
            // loading or navigation.
            if (Cart.Lines.Count == 0)
            {
                await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                    LanguageService.Instance["EmptyCartMessage_Complaint"], LanguageService.Instance["Ok"]);
                return;
            }

            await _popupService.LoadingIndicator(async () =>
                {
                    if (ShowTotal)
                    {
                        // Line prices are refreshed through the service before both totals are
                        // recomputed from the cart. When ShowTotal is false, the totals keep their
                        // current values.
                        await _stockTransactionService.UpdateCartLinePrices();
                        TotalPrice = CalculatePriceOfCart();
                        TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
                    }

                    // The callback sets up the finish page model before it is shown, using the
                    // totals and the count of lines currently displayed.
                    await _navigationService.NavigateTo<ComplaintFinishPageModel>(pagemodel =>
                    {
                        pagemodel.TotalPrice = TotalPrice;
                        pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                        pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                    });
                },
                delayTime: 150);
        });
}
