/*
 * Supplies the internal transfer wording for the shared completion page. Its title and completion
 * text are looked up in the current language through LanguageService, and the base class and its
 * dependencies handle everything else.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferDone
{
    public class InternalTransferDonePageModel : DoneTransactionPageModel
    {
        public InternalTransferDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
        {
        }

        public override string Title => InStoreApp.Services.Language.LanguageService.Instance[LanguageResourceKeyConstants.Transaction_InternalTransfer];

        public override string CompletionText => InStoreApp.Services.Language.LanguageService.Instance[LanguageResourceKeyConstants.Completed_InternalTransfer];
    }
}
