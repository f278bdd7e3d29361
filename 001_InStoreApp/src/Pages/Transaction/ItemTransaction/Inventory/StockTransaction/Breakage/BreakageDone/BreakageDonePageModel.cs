/*
 * Shows the completion screen of a breakage transaction. The shared done-page base does the work,
 * and this class only gives it the breakage title and completion text.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.Breakage.BreakageDone;

public class BreakageDonePageModel : DoneTransactionPageModel
{
    public BreakageDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    /// <summary>
    /// Both texts are looked up by key on each read of the property.
    /// </summary>
    public override string Title => LanguageService.Instance["Transaction_Breakage"];
    public override string CompletionText => LanguageService.Instance["Completed_Breakage"];
}
