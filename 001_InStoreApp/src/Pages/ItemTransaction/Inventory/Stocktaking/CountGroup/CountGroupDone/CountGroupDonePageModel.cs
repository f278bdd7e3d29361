/*
 * Backs the completion screen shown after a count-from-list group is confirmed. It keeps the
 * shared done-page behaviour of its base and only supplies a localized title and completion text,
 * both looked up by key.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupOverview;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroupDone
{
    public class CountGroupDonePageModel : DoneTransactionPageModel
    {
        public CountGroupDonePageModel(ItemTransactionPageDependencies dependencies) : base(dependencies)
        {
        }

        public override string Title => LanguageService.Instance["Transaction_CountFromList"];

        public override string CompletionText => LanguageService.Instance["Completed_CountGroup"];
    }
}
