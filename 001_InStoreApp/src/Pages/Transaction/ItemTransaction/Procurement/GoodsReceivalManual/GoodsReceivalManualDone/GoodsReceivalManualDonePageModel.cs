/*
 * Done screen for the manual goods receival flow: it keeps the shared completion page behavior and
 * only supplies the localized title and completion message for this transaction type.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;

public class GoodsReceivalManualDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalManualDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalManual"];
}
