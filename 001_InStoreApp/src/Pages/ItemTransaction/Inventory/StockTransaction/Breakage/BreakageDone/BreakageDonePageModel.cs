/*
 * Completion page model for a breakage transaction. It only supplies the breakage title and
 * completion text to the shared done page base, which is built from the common page dependencies.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Base.ItemTransactionPageDependencies;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.Breakage;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone;

public class BreakageDonePageModel : DoneTransactionPageModel
{
    public override string Title => LanguageService.Instance["Transaction_Breakage"];
    public override string CompletionText => LanguageService.Instance["Completed_Breakage"];
    
    public BreakageDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }
}
