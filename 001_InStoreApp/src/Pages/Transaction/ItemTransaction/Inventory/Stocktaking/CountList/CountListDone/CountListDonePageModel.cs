/*
 * Confirmation page shown once a count list is completed, supplying only its localized title and
 * completion text to the shared done-page base.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;

/// <summary>
/// Page for finished Count list
/// </summary>
public class CountListDonePageModel : DoneTransactionPageModel
{
    public CountListDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_CountItems"];

    public override string CompletionText => LanguageService.Instance["Completed_CountItems"];
}
