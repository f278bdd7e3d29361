/*
 * View model for the page where complaint lines are collected into a stock transaction cart.
 * FinishCartCommand rejects an empty cart. Otherwise it refreshes prices and the total when
 * ShowTotal is set, then opens the complaint finish page with the total and the displayed line
 * count. DeleteCartCommand asks the user to confirm, deletes the stock transaction through the
 * service and goes back only when both steps succeed. Title and action override the base labels
 * with complaint language keys.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintFinish;
using InStoreApp.Services.Language;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Services.ItemTransaction.StockTransaction;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;

public class ComplaintPageModel : StockTransactionPageModel
{
    /// <summary>
    /// The same service instance handed to the base constructor, kept here for price updates and
    /// deletion.
    /// </summary>
    private readonly IStockTransactionService _stockTransactionService;

    public ComplaintPageModel(ItemTransactionPageDependencies dependencies, IStockTransactionService stockTransactionService) : base(dependencies, stockTransactionService)
    {
        _stockTransactionService = stockTransactionService;
    }
    
    public override string Title => LanguageService.Instance["Transaction_Complaint"];
    public override string Action => LanguageService.Instance["Action_Amount"];

    /// <summary>
    /// A new command object is created each time the property is read. An empty cart only shows the
    /// complaint error popup.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_Complaint"], LanguageService.Instance["Ok"]);
        }
        else
        {
            await _popupService.LoadingIndicator(async () =>
            {
                // Updating line prices first means CalculatePriceOfCart sums current prices.
                // Without ShowTotal the existing TotalPrice is forwarded as it stands.
                if (ShowTotal)
                {
                    await _stockTransactionService.UpdateCartLinePrices();
                    TotalPrice = CalculatePriceOfCart();
                }
                // The initializer hands the total and the count of displayed lines to the finish
                // page model.
                await _navigationService.NavigateTo<ComplaintFinishPageModel>(pagemodel =>
                {
                    pagemodel.TotalPrice = TotalPrice;
                    pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                }, true);
            }, 150);
        }
    });

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        var result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_Complaint"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        // Only an explicit true from the popup proceeds, and null counts as cancel.
        if (result == true)
        {
            result = await _stockTransactionService.DeleteStockTransaction();
        }

        // The page goes back only when the service confirms the deletion. Otherwise the cart page
        // remains open.
        if (result == true)
        {
            await BackCommand.ExecuteAsync();
        }
    });
}
