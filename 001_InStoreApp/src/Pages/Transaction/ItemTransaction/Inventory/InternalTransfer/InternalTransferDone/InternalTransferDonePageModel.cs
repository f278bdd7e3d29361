/*
 * Completion page for an internal transfer; it supplies only the localized title and completion
 * text to the shared done-page model.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone;

public class InternalTransferDonePageModel : DoneTransactionPageModel
{
    public InternalTransferDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_InternalTransfer"];

    public override string CompletionText => LanguageService.Instance["Completed_InternalTransfer"];
}
