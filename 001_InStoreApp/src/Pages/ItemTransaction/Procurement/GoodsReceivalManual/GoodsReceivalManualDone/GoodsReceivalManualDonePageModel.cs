/*
 * Supplies the completion screen for a manual goods receipt. The class hands its shared
 * transaction dependencies straight to the base done-page model and only overrides the two texts
 * shown there: a localized title and a localized completion message, both looked up by key in the
 * language service each time they are read.
 */
using InStoreApp.Models.Client;
using InStoreApp.Models.Procurement.GoodsReceivalManual;
using InStoreApp.Pages.ItemTransaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.Procurement.GoodsReceivalManual.GoodsReceivalManual;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalManual.GoodsReceivalManualDone;

public class GoodsReceivalManualDonePageModel : DoneTransactionPageModel
{
    public GoodsReceivalManualDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
    {
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceivalManual"];
    public override string CompletionText => LanguageService.Instance["Completed_GoodsReceivalManual"];
}
