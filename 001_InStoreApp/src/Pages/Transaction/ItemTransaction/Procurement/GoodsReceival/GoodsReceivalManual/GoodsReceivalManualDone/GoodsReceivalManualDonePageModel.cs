/*
 * Supplies the manual goods receival wording for the shared transaction-done page: LanguageService
 * looks up the title and completion text by key, and the base class receives all dependencies
 * unchanged.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalManual.GoodsReceivalManualDone;

public class GoodsReceivalManualDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalManualDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];

    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalManual"];
}
