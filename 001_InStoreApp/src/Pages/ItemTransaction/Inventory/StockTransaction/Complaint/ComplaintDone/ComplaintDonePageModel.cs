/*
 * Completion page model for a complaint transaction. It only supplies the complaint title and
 * completion text to the shared done page base, built from the common page dependencies.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.Complaint;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Complaint.ComplaintDone;

public class ComplaintDonePageModel : DoneTransactionPageModel
{
    public override string Title => LanguageService.Instance["Transaction_Complaint"];
    public override string CompletionText => LanguageService.Instance["Completed_Complaint"];
    
    public ComplaintDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }
}
