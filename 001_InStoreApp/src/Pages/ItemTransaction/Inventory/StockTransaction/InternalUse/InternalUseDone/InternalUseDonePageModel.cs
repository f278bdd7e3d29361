/*
 * Completion page model for an internal use transaction. It only supplies the title and completion
 * text, both read from the same language key, to the shared done page base built from the common
 * page dependencies.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUse;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone;

public class InternalUseDonePageModel : DoneTransactionPageModel
{
    public override string Title => LanguageService.Instance["Completed_InternalUse"];
    public override string CompletionText => LanguageService.Instance["Completed_InternalUse"];
    
    public InternalUseDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }
}
