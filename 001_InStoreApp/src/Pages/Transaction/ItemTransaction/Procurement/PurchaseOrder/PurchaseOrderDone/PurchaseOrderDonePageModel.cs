/*
 * Gives the shared done-transaction page the purchase-order title and completion text; everything
 * else comes from DoneTransactionPageModel, which receives the dependencies unchanged. Both
 * strings are looked up again in LanguageService on each property read.
 */
using LibMobileMaui.Infrastructure.NavigationService;
using InStoreApp.Services.Language;
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Infrastructure.State;
using InStoreApp.Infrastructure.Popup;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderDone
{
    public class PurchaseOrderDonePageModel : DoneTransactionPageModel
    {
        public PurchaseOrderDonePageModel(TransactionPageDependencies dependencies) : base(dependencies)
        {

        }

        #region Public Properties

        public override string Title => LanguageService.Instance["Transaction_PurchaseOrder"];

        public override string CompletionText => LanguageService.Instance["Completed_PurchaseOrder"];

        #endregion
    }
}
