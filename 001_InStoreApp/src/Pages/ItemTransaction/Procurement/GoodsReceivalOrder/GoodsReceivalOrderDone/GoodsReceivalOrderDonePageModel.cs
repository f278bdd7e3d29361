/*
 * Supplies the completion page for a goods receival order, with its localized title and completion
 * message read from the shared language service, while the base done-page model provides
 * everything else.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalOrder.GoodsReceivalOrderDone;

public class GoodsReceivalOrderDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalOrderDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalOrder"];

    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalOrder"];
}
