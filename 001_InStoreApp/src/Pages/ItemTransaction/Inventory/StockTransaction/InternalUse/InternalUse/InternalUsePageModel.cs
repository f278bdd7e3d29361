/*
 * View model for the page where internal use lines are collected into a stock transaction cart.
 * FinishCartCommand turns away an empty cart. Otherwise it refreshes prices and the total when
 * ShowTotal is on, then opens the internal use finish page with the total and the displayed line
 * count. DeleteCartCommand asks for confirmation, deletes the stock transaction through the
 * service and goes back only after both succeed. Title and action override the base labels with
 * internal use language keys.
 */
using InStoreApp.Models.StockTransaction;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseFinish;
using InStoreApp.Services.Language;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.ItemTransaction.StockTransaction;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;

public class InternalUsePageModel : StockTransactionPageModel
{
    /// <summary>
    /// The same service instance handed to the base constructor, kept here for price refreshes and
    /// deletion.
    /// </summary>
    private readonly IStockTransactionService _stockTransactionService;

    public InternalUsePageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(dependencies, stockTransactionService)
    {
        _stockTransactionService = stockTransactionService;
    }
    
    public override string Title => LanguageService.Instance["Transaction_InternalUse"];
    public override string Action => LanguageService.Instance["Action_Amount"];

    /// <summary>
    /// Each read of this property builds a fresh command. An empty cart only produces the internal
    /// use error popup.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_InternalUse"], LanguageService.Instance["Ok"]);
        }
        else
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // Line prices are refreshed before the total is summed, so the finish page shows
                // current prices. With ShowTotal off, TotalPrice is forwarded unchanged.
                if (ShowTotal)
                {
                    await _stockTransactionService.UpdateCartLinePrices();
                    TotalPrice = CalculatePriceOfCart();
                }
                // The initializer copies the total and the displayed line count onto the finish
                // page model.
                await _navigationService.NavigateTo<InternalUseFinishPageModel>(pagemodel =>
                {
                    pagemodel.TotalPrice = TotalPrice;
                    pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                }, true);
            }, 150);
        }
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_InternalUse"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // Null or false from the decision popup skips the deletion.
        if (result == true)
        {
            result = await _stockTransactionService.DeleteStockTransaction();
        }

        // The page goes back only when deletion succeeded. A failed delete keeps the cart page
        // open.
        if (result == true)
        {
            await BackCommand.ExecuteAsync();
        }
    });
}
