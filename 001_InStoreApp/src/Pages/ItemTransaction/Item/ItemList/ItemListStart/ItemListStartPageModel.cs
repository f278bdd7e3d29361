/*
 * Starts a new item list. The command opens a bottom sheet that asks for a name. The sheet's Next
 * button creates the list through the item-list service, adds the scanned item if there is one,
 * and then opens the item-list page. All the work after the name is entered runs inside the button
 * callback, so the method's return value says nothing about whether a list was created. The chosen
 * name is stored in a static property on the service interface and is shared with any later
 * reader.
 */
using AsyncAwaitBestPractices.MVVM;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;
using InStoreApp.Helper.Camera;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemList;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Item.Images;
using InStoreApp.Services.Item.ItemDetails;
using InStoreApp.Services.ItemTransaction.Base.BaseTransactionStart;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.Language;
using InStoreApp.Services.Misc.DateTime;
using InStoreApp.Services.Modal;
using InStoreApp.Services.Modal.Campaigns;
using InStoreApp.Services.Modal.Prices;
using InStoreApp.Services.Modal.Sales;
using InStoreApp.Services.Modal.Vouchers;
using InStoreApp.Services.Structure;
using InStoreApp.Services.Subsidiary;
using InStoreBackend.Contracts.Common;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListStart;

public class ItemListStartPageModel(ItemTransactionPageDependencies dependencies, IItemListService itemListService) : StartTransactionPageModel(dependencies)
{
    private readonly IItemListService _itemListService = itemListService;

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack(true);
    });

    /// <summary>
    /// Calls AddScannedItemToCart with its defaults, so it passes no search result and no
    /// transaction type.
    /// </summary>
    public ICommand CreateNewItemListCommand => new AsyncCommand(async () => await AddScannedItemToCart());

    public override async Task<bool> AddScannedItemToCart(string searchResult = "", TransactionType? transactionType = null)
    {
        // Shows the loading indicator for a fixed 150 ms pause before the sheet opens.
        await PopupService.LoadingIndicator(async () => await Task.Delay(150), minimumTimeSpanMs: 150);

        await PopupService.PushAsync<InputBottomSheetViewModel>(actionModel =>
        {
            // The entry starts empty, so the Next check below finds no name until one is typed.
            actionModel.UserInputValue = string.Empty;
            actionModel.MessageText = LanguageService.Instance["CreateItemListHeader"];
            actionModel.PrimaryButton = new BottomSheetButtonModel()
            {
                Text = LanguageService.Instance["Next"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // An empty name keeps the sheet open and does nothing. Input made only of
                    // whitespace is not rejected here.
                    if (actionModel.UserInputValue == string.Empty)
                    {
                        return;
                    }
                    // The sheet closes before NewItemList runs. If that call fails, the user is
                    // back on the start page and no list page opens.
                    await PopupService.PopAsync();
                    await PopupService.LoadingIndicator(async () =>
                    {
                        if (await _itemListService.NewItemList(actionModel.UserInputValue)!)
                        {
                            // The name is stored only after the service reports success.
                            IItemListService.ItemListName = actionModel.UserInputValue;
                            // With the default empty searchResult, as CreateNewItemListCommand
                            // passes, no item is added. Otherwise the scanned code is looked up
                            // and one unit of it is added.
                            if (searchResult != "")
                            {
                                await PopupService.LoadingIndicator(async () =>
                                {
                                    var item = await ItemDetailsService.GetSimpleItem(searchResult);

                                    // An unknown code ends only this inner step; the list page
                                    // still opens afterwards.
                                    if (item == null)
                                    {
                                        return;
                                    }

                                    await _itemListService.AddItemToItemList(item.Id, 1);
                                }, minimumTimeSpanMs: 150);
                            }
                            await PopupService.LoadingIndicator(async () =>
                            {
                                await NavigationService.NavigateTo<ItemListPageModel>();
                            },minimumTimeSpanMs:150);
                        }
                    }, minimumTimeSpanMs: 150);
                }),
            };
            actionModel.EntryHasBorder = true;
        });

        // The method always returns false, whatever happens in the sheet.
        return false;
    }
}
