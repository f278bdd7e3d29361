/*
 * View model for the page where breakage lines are collected into a stock transaction cart.
 * FinishCartCommand refuses an empty cart. Otherwise it refreshes line prices and recomputes the
 * total when ShowTotal is set, then opens the finish page and passes it the total and the
 * displayed line count. DeleteCartCommand asks for confirmation, deletes the stock transaction
 * through the service and goes back only when both succeed. Title and action labels are read from
 * breakage language keys.
 */
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageFinish;
using InStoreApp.Services.Language;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.ItemTransaction.StockTransaction;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;

public class BreakagePageModel : StockTransactionPageModel
{
    /// <summary>
    /// The same service instance handed to the base constructor, used here for price updates and
    /// deletion.
    /// </summary>
    private readonly IStockTransactionService _stockTransactionService;

    public BreakagePageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(dependencies, stockTransactionService)
    {
        _stockTransactionService = stockTransactionService;
    }
    
    public string Title => LanguageService.Instance["Transaction_Breakage"];
    public string Action => LanguageService.Instance["Action_Amount"];

    /// <summary>
    /// A new command object is built on each read of this property. An empty cart only shows an
    /// error popup and stays on this page.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_Breakage"], LanguageService.Instance["Ok"]);
        }
        else
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // Prices are refreshed before the total is calculated, so the finish page gets a
                // total from current line prices. When ShowTotal is false, TotalPrice is passed on
                // unchanged.
                if (ShowTotal)
                {
                    await _stockTransactionService.UpdateCartLinePrices();
                    TotalPrice = CalculatePriceOfCart();
                }
                // The initializer copies the total and the displayed line count onto the finish
                // page model before it is shown.
                await _navigationService.NavigateTo<BreakageFinishPageModel>(pagemodel =>
                {
                    pagemodel.TotalPrice = TotalPrice;
                    pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                }, true);
            }, 150);
        }
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_Breakage"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // The nullable result is compared with true, so a dismissed or null decision counts as no.
        if (result == true)
        {
            result = await _stockTransactionService.DeleteStockTransaction();
        }

        // Going back happens only if the user confirmed and the deletion reported success. A
        // failed delete leaves this page open.
        if (result == true)
        {
            await BackCommand.ExecuteAsync();
        }
    });
}
