/*
 * Supplies the stock adjustment title and completion text for the shared done page reached after a
 * successful adjustment; all other behaviour comes from DoneTransactionPageModel.
 */
using InStoreApp.Pages.Transaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;

public class AdjustStockDonePageModel : DoneTransactionPageModel
{
    public AdjustStockDonePageModel(TransactionPageDependencies dependencies)
        : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_StockAdjustment"];

    public override string CompletionText => LanguageService.Instance["Completed_AdjustStock"];
}
