/*
 * Supplies the completion page for a goods receival order: it reuses the shared done-transaction
 * page behaviour and only supplies its own localized title and completion message.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone
{
    public class GoodsReceivalOrderDonePageModel : DoneTransactionPageModel
    {
        public GoodsReceivalOrderDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
        {
        }

        public override string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];

        public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalOrder"];
    }
}
