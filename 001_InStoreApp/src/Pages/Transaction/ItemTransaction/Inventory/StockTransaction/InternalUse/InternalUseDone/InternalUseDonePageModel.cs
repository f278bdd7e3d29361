/*
 * Shows the completion screen of an internal use transaction. The shared done-page base does the
 * work, and this class only gives it the internal use title and completion text.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.StockTransaction.InternalUse.InternalUseDone;

public class InternalUseDonePageModel : DoneTransactionPageModel
{
    public InternalUseDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_InternalUse"];
    /// <summary>
    /// Both texts are looked up by key on each read of the property.
    /// </summary>
    public override string CompletionText => LanguageService.Instance["Completed_InternalUse"];
}
