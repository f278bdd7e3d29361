/*
 * Entry step of an item list transaction: it creates a new list, optionally seeded with one
 * scanned item, and moves on to the list page. Both the create button and a scan go through
 * AddScannedItemToCart, so every call first starts a new list on the service.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Transaction.Base.BaseTransactionStart;
using InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemList;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListStart;

public partial class ItemListStartPageModel : StartTransactionPageModel
{
    private readonly IItemListService _ItemListService;

    public ItemListStartPageModel(TransactionPageDependencies dependencies,
        IItemListService itemListService)
        : base(dependencies, TransactionType.ItemList)
    {
        _ItemListService = itemListService;
    }

    public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
    {
        await NavigationService.GoBack(true);
    });

    public ICommand CreateNewItemListCommand => new AsyncCommand(async () =>
    {
        await AddScannedItemToCart();
    });

    public override async Task<bool> AddScannedItemToCart(string searchResult = "", TransactionType? transactionType = null)
    {
        bool result = await _ItemListService.NewItemList();

        if (result)
        {
            // An empty searchResult, the default used by the create button, skips the lookup. If
            // the scanned code resolves to no item, nothing is added, but navigation to the list
            // page still happens.
            if (searchResult != "")
            {
                await PopupService.LoadingIndicator(async () =>
                {
                    SimpleItem? simpleItem = await ItemDetailsService.GetSimpleItem(searchResult);

                    if (simpleItem is null)
                        return;

                    await _ItemListService.AddItemToItemList(simpleItem.Id);
                }, 150);
            }

            await PopupService.LoadingIndicator(async () =>
            {
                await NavigationService.NavigateTo<ItemListPageModel>(animated: true);
            }, 150);
        }

        // Returns false on every path, including after a successful creation and navigation.
        return false;
    }
}
