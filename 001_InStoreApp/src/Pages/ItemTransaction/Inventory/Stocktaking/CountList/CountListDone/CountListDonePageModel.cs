/*
 * Supplies the completion page for the count-items flow by reusing the done-transaction base
 * behaviour and overriding only the title and completion text, both looked up from the language
 * service.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Resources.Languages;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountList.CountListDone;

public class CountListDonePageModel : DoneTransactionPageModel
{
    public CountListDonePageModel(ItemTransactionPageDependencies dependencies)
        : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance[LanguageKey.Transaction_CountItems];
    public override string CompletionText => LanguageService.Instance[LanguageKey.Completed_CountItems];
}
