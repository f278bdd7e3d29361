/*
 * Opens a complaint transaction from its start page. GoToComplaint checks that the reason codes
 * complaints need exist, then asks the stock transaction service for a new complaint transaction
 * and navigates to the complaint page. When the app state's cart has no lines, it also opens the
 * item search bottom sheet. NavigateToTransactionPage reaches the same complaint page under the
 * loading indicator.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ItemSearch;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Services.ItemTransaction.StockTransaction;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintStart;

public class ComplaintStartPageModel : StartTransactionPageModel
{
    private readonly IStockTransactionService _stockTransactionService;

    public ComplaintStartPageModel(
        TransactionPageDependencies dependencies,
        IStockTransactionService stockTransactionService) : base(dependencies, TransactionType.Complaint)
    {
        _stockTransactionService = stockTransactionService;
    }

    public ICommand GoToComplaint =>
        new AsyncCommand(async () =>
        {
            var cartCreated = false;
            // If the required reason or action codes are missing, an information popup is shown
            // and no transaction is created.
            if (!await ReasonCodeService.ContainsRequiredCodes(TransactionType.Complaint))
            {
                await PopupService.DisplayInformationPopup(LanguageService.Instance["ThereWasAProblem"],
                    LanguageService.Instance["MissingActionOrReasonCode_Description"],
                    LanguageService.Instance["Close"]);
                return;
            }

            if (await _stockTransactionService.NewStockTransaction(TransactionType.Complaint))
            {
                await NavigationService.NavigateTo<ComplaintPageModel>();
                // Set only after the navigation has been awaited, so the code below runs only when
                // the service created the transaction.
                cartCreated = true;
            }

            if (!cartCreated)
            {
                return;
            }

            if (AppState.Cart.State.Lines.Count == 0)
            {
                // Waits 50 ms after navigating before the search sheet is pushed.
                await Task.Delay(50);

                await PopupService.PushAsync<ItemSearchBottomsheetModel>(
                    pageModel =>
                    {
                        pageModel.ResultsText = LanguageService.Instance["Results"];
                        // Selects the first sorting option, so the sheet's list of options must
                        // not be empty.
                        pageModel.SelectedSortingOption = pageModel.SortingOptions[0];
                    });
            }

        });

    public virtual ICommand GoBackCommand =>
        new AsyncCommand(async () =>
        {
            await NavigationService.GoBack();
        });

    public override Task NavigateToTransactionPage()
    {
        // Hands the navigation task to the loading indicator with a delay of 150, matching the
        // other commands.
        return PopupService.LoadingIndicator(NavigationService.NavigateTo<ComplaintPageModel>(), 150);
    }
}
