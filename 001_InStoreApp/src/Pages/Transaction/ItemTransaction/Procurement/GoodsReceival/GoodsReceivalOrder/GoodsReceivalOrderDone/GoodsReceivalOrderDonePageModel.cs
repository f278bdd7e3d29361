/*
 * Final screen of a goods receival order transaction, which reuses the shared done-page behaviour
 * and only supplies a localized title and completion message, both looked up on each read.
 */
using InStoreApp.Resources.Styles;
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalOrder.GoodsReceivalOrderDone;

public class GoodsReceivalOrderDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalOrderDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];

    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalOrder"];

}
