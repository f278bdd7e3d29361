/*
 * Done page for a finished item list: it reuses the base completion screen and only supplies the
 * localized title and completion text.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListDone;

public partial class ItemListDonePageModel : DoneTransactionPageModel
{
    public ItemListDonePageModel(TransactionPageDependencies dependencies)
        : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_ItemList"];
    public override string CompletionText => LanguageService.Instance["Completed_ItemList"];
}
