/*
 * Supplies the completion screen shown after a shipment has been prepared, reusing the shared
 * done-page behaviour and adding only the localized Completed_PrepareShipment text.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Pages.Transaction.ItemTransaction;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentDone
{
    public class PrepareShipmentDonePageModel : DoneTransactionPageModel
    {
        public PrepareShipmentDonePageModel(TransactionPageDependencies dependencies)
            : base(dependencies) { }

        public override string CompletionText => LanguageService.Instance["Completed_PrepareShipment"];
    }
}
