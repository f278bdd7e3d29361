/*
 * Shows the completion screen of a complaint transaction. The shared done-page base does the work,
 * and this class only gives it the complaint title and completion text.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone;

public class ComplaintDonePageModel : DoneTransactionPageModel
{
    public ComplaintDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_Complaint"];
    /// <summary>
    /// Like the title, this is looked up by key on each read.
    /// </summary>
    public override string CompletionText => LanguageService.Instance["Completed_Complaint"];
}
