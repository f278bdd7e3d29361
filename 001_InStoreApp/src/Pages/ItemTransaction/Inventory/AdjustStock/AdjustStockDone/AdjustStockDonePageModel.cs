/*
 * Supplies the completion page for a stock adjustment by reusing the shared done-page behaviour of
 * its base model and overriding only the title and the completion message, both looked up by key
 * in the language service.
 */
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.StockDeviations;

namespace InStoreApp.Pages.ItemTransaction.Inventory.AdjustStock.AdjustStockDone;

public class AdjustStockDonePageModel : DoneTransactionPageModel
{
    public AdjustStockDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_AdjustStock"];
    public override string CompletionText => LanguageService.Instance["Completed_AdjustStock"];
}
