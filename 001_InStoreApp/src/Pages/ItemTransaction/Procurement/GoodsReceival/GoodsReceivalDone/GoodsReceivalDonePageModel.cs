/*
 * Supplies the goods-receival completion page, reusing the shared done-page behavior and only
 * swapping in a localized completion message.
 */
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalDone;

public class GoodsReceivalDonePageModel(INavigationService navigationService) : DoneTransactionPageModel(navigationService)
{
    public override string CompletionText => LanguageService.Instance["Completed_GoodReceive"];
}
