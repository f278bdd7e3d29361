/*
 * Supplies the item-list wording for the shared completed-transaction page: the page header and
 * the completion message both come from the language service, and everything else is inherited
 * from the base model.
 */
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionDone;
using InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListStart;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.Base;
using InStoreApp.Services.Language;
using InStoreApp.Services.Modal;
using InStoreApp.Services.Modal.Prices;
using InStoreApp.Services.Structure;
using InStoreApp.Services.Subsidiary;
using InStoreApp.Services.ItemTransaction.Base.BaseTransactionDone;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListDone;

/// <summary>
/// The finish page's Confirm command navigates here. The dependencies bundle goes straight to the
/// base constructor.
/// </summary>
public class ItemListDonePageModel(ItemTransactionPageDependencies dependencies) : DoneTransactionPageModel(dependencies)
{
    public override string Title => LanguageService.Instance["Transaction_ItemList"];

    public override string CompletionText => LanguageService.Instance["Completed_ItemList"];
}
