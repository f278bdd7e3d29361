/*
 * Manages the single active item-list cart kept in app state by calling the item-list API and
 * replacing or clearing that cart from each response. NewItemList is the entry flow: it refuses
 * when another transaction type is active, offers to resume a paused item list, otherwise requires
 * discarding it, then asks for a name and creates a new list. The other operations act on the cart
 * in _appState.Cart by its Id, and DeleteItemList can also take an explicit id. A null result from
 * HandleApiCall counts as failure and leaves the cart state unchanged. Add, remove and rename
 * replace the cart with the one the backend returns, while complete, delete and pause clear it.
 */
using System;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item.ItemList;
using InStoreApp.Services.Carts;
using InStoreApp.Services.Language;
using InStoreBackend.Client.ItemListApi;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ItemList.Requests;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemTransaction.ItemList;

public class ItemListService : InStoreApiService, IItemListService
{
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly ISamplePopups _samplePopups;
    private readonly IItemListApiClient _itemListApiClient;
    private readonly ICartService _cartService;

    public ItemListService(IAppState appState, IPopupService popupService, ISamplePopups samplePopups, IErrorPopupManager errorPopupManager, IItemListApiClient itemListApiClient, ICartService cartService, ILogger<ItemListService> logger) : base(errorPopupManager, logger)
    {
        _appState = appState;
        _popupService = popupService;
        _samplePopups = samplePopups;
        _itemListApiClient = itemListApiClient;
        _cartService = cartService;
    }

    public async Task<bool> NewItemList()
    {
        // An item-list cart that is already active counts as success, so callers can carry on with
        // it; any other transaction type blocks a new list.
        if (_appState.Cart.State is not null)
        {
            if (_appState.Cart.State.TransactionType == TransactionType.ItemList)
            {
                return true;
            }

            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], _appState.Cart.State.TransactionType), LanguageService.Instance["Ok"]);
            
            return false;
        }

        var cart = default(InStoreBackend.Contracts.ItemList.ItemListCart);

        var shouldResume = default(bool?);
        var shouldDiscard = default(bool?);
        // Paused carts are reloaded first so that the search below sees current state; only the
        // first paused item list found is considered.
        await _cartService.GetPausedCart();
        var pausedCarts = _appState.PausedCarts.State.FirstOrDefault(x => x.TransactionType == TransactionType.ItemList);

        if (pausedCarts is not null)
        {
            shouldResume = await _samplePopups.AskAboutResume(TransactionType.ItemList, pausedCarts.ModifiedDate);
            // Null means the resume prompt was dismissed, which cancels the whole flow.
            if (shouldResume is null)
            {
                return false;
            }
        }

        // shouldResume stays null when no paused item list exists, so that case goes straight to
        // creating a new list.
        if (shouldResume == true)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                cart = await HandleApiCall(() => _itemListApiClient.ResumeItemList(pausedCarts!.Id));
            });
        }
        else
        {
            if (pausedCarts is not null)
            {
                // A paused list that was not resumed must be discarded before a new one is made;
                // any answer other than true, or a failed delete, ends with false.
                await _popupService.PopAllAsync();
                shouldDiscard = await _samplePopups.AskAboutDiscard();
                if (shouldDiscard == true)
                {
                    if (!await _popupService.LoadingIndicator(DeleteItemList(pausedCarts!.Id)))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // An empty or whitespace-only name aborts creation before any API call.
            var itemListName = await GetItemListName();
            if (string.IsNullOrWhiteSpace(itemListName))
            {
                return false;
            }
            
            var request = new CreateItemListRequest(itemListName, _appState.CurrentStore.State.StoreNumber);
            await _popupService.LoadingIndicator(async () =>
            {
                cart = await HandleApiCall(() => _itemListApiClient.CreateItemList(request));
            });
        }

        // cart is still null here when either the resume or the create call returned null.
        if (cart is null)
        {
            return false;
        }

        // The backend cart is converted to the app model before it is stored as the active cart.
        _appState.Cart.Set(ItemListCartModel.FromBackendCart(cart));
        return true;
    }

    public async Task<bool> AddItemToItemList(long itemId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        // The cart id is read once, before the call, and the request targets that cart.
        var cartId = _appState.Cart.State.Id;
        var request = new AddItemToItemListRequest(itemId);
        var response = await HandleApiCall(() => _itemListApiClient.AddItemToItemList(cartId, request));
        if (response is null)
        {
            return false;
        }
        _appState.Cart.Set(ItemListCartModel.FromBackendCart(response));
        return true;
    }

    public async Task<bool> CompleteItemList(string? comment = null)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        // The comment may be null because it is optional on the submit request.
        var response = await HandleApiCall(() => _itemListApiClient.SubmitItemList(_appState.Cart.State.Id, new SubmitItemListRequest()
        {
            Comment = comment,
        }));

        if (response is null)
        {
            return false;
        }

        // A submitted list is no longer active, so the local cart is cleared.
        _appState.Cart.Reset();
        return true;
    }

    public async Task<bool> DeleteItemFromItemList(Guid cartLineId)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var request = new RemoveItemFromItemListRequest(cartLineId);
        var response = await HandleApiCall(() => _itemListApiClient.RemoveItemFromItemList(_appState.Cart.State.Id, request));
        if (response is null)
        {
            return false;
        }
        _appState.Cart.Set(ItemListCartModel.FromBackendCart(response));
        return true;
    }

    public async Task<bool> DeleteItemList(Guid? cartId = null)
    {
        // With no explicit id the active cart's id is used, and without an active cart the delete
        // fails.
        if (cartId is null)
        {
            if (_appState.Cart.State is null)
            {
                return false;
            }
            cartId = _appState.Cart.State.Id;
        }

        var response = await HandleApiCall(() => _itemListApiClient.DeleteItemList(cartId.Value));
        if (response is null)
        {
            return false;
        }

        // The active cart is cleared even when an explicit id was given.
        _appState.Cart.Reset();
        return true;
    }

    public async Task<bool> ChangeName(string name)
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        var request = new ChangeItemListNameRequest(name);
        var response = await HandleApiCall(() => _itemListApiClient.ChangeName(_appState.Cart.State.Id, request));
        if (response is null)
        {
            return false;
        }
        _appState.Cart.Set(ItemListCartModel.FromBackendCart(response));
        return true;
    }

    public async Task<bool> PauseCart()
    {
        if (_appState.Cart.State is null)
        {
            return false;
        }

        // Pausing clears the cart locally; NewItemList can later find it among the paused carts
        // and offer to resume it.
        var response = await HandleApiCall(() => _itemListApiClient.PauseItemList(_appState.Cart.State.Id));
        if (response is null)
        {
            return false;
        }
        _appState.Cart.Reset();
        return true;
    }

        private async Task<string> GetItemListName()
    {
        // name stays empty unless the Next button runs; the method returns whatever name holds
        // once PushAsync completes.
        var name = string.Empty;

        await _popupService.PushAsync<InputBottomSheetViewModel>(actionModel =>
        {
            actionModel.UserInputValue = string.Empty;
            actionModel.EntryHasBorder = true; 
            actionModel.MessageText = LanguageService.Instance["CreateItemListHeader"];
            actionModel.FooterButtons = new ObservableRangeCollection<BottomSheetButtonModel>()
            {
                new BottomSheetButtonModel()
                {
                    Text = LanguageService.Instance["Next"],
                    ClickCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand(async () =>
                    {
                        // The entered text goes both to the interface's shared static name and to
                        // the local name that this method returns.
                        IItemListService.ItemListName = actionModel.UserInputValue;
                        name = actionModel.UserInputValue;
                        await _popupService.PopAsync();
                    }),
                    IsPrimary = true
                },
            };
        });

        return name;
    }
}
