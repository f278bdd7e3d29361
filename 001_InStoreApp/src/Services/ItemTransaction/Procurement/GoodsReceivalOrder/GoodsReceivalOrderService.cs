/*
 * Wraps the goods-receival order backend client for the current store and keeps the app's shared
 * cart state in step with it. Each cart operation reads the open cart's id from appState.Cart and
 * sends one backend call through HandleApiCall. On a non-null reply it either replaces the shared
 * cart with a model built from the returned backend cart or resets it. Opening an order first
 * requires that no other cart be open, then chooses to create, resume or fetch the cart by the
 * order's status. In most methods a null backend result becomes false and leaves the shared cart
 * unchanged.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Procurement;
using InStoreApp.Models.Procurement.GoodsReceivelOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalManual;
using InStoreApp.Services.Language;
using InStoreBackend.Client.GoodsReceivalOrderApi;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Orders.Request;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;

/// <summary>
/// Every backend request goes through the inherited HandleApiCall, and the callers here treat its
/// null return as a failed call.
/// </summary>
public class GoodsReceivalOrderService(
    IAppState appState,
    IPopupService popupService,
    IGoodsReceivalOrderApiClient goodsReceivalApi,
    IErrorPopupManager errorPopupManager,
    ILogger<GoodsReceivalManualService> logger)
    : InStoreApiService(errorPopupManager, logger), IGoodsReceivalOrderService
{
    /// <summary>
    /// Returns null rather than an empty list when the backend call yields null, so a failed fetch
    /// can be told apart from a store with no orders.
    /// </summary>
    public async Task<List<GoodsReceivalHeader>?> GetGoodsReceivalOrders()
    {
        var storeNumber = appState.CurrentStore.State.StoreNumber;
        var result = await HandleApiCall(() => goodsReceivalApi.GetOrders(storeNumber));
        var orders = result?.ToList();
        
        return orders?.ConvertAll(x => GoodsReceivalHeader.FromBackendOrderHeader(x));
    }

    public async Task<bool> CreateNewGoodsReceivalOrder(GoodsReceivalHeader order)
    {
        // Only one cart can be open at a time. An open cart of another transaction type, or a
        // different goods-receival cart, stops here with a popup and false.
        if (appState.Cart.State != null)
        {
            // The order's own cart already open counts as success without contacting the backend.
            if (appState.Cart.State.TransactionType == TransactionType.GoodsReceivalOrder && appState.Cart.State.Id == order.CartId) return true;
            await popupService.DisplayInformationPopup(
                LanguageService.Instance["Error"],
                string.Format(LanguageService.Instance["AnotherTransactionAlreadyStarted"], appState.Cart.State.TransactionType),
                LanguageService.Instance["Ok"]);
            return false;
        }
        
        // The status decides how the backend cart is obtained. New creates one for the order,
        // Paused resumes the order's existing cart, and InProgress fetches it only for the picker
        // who holds it. Any other status throws, but only after the open-cart check has passed.
        var cart = order.Status switch
        {
            GoodsReceivalStatus.New => await CreateGoodsReceivalOrderCart(order),
            GoodsReceivalStatus.Paused => await ResumeGoodsReceivalOrderCart(order),
            GoodsReceivalStatus.InProgress => await CheckOwnerAndReturnCart(order),
            _ => throw new InvalidOperationException("Unsupported value")
        };
        
        // A null cart covers both a failed backend call and an in-progress order held by another
        // picker, and the shared cart then stays empty.
        if (cart == null)
            return false;
            
        appState.Cart.Set(GoodsReceivalOrderCartModel.FromBackendCart(cart));
        return true;
    }

    public async Task<bool> AddItemToGoodsReceivalOrder(SimpleItem item, decimal quantity)
    {
        // Requires an open cart, whose id addresses the backend call. A missing unit of measure on
        // the item is sent as Piece.
        if (appState.Cart.State == null) return false;

        var id = appState.Cart.State.Id;
        var cart = await HandleApiCall(() => goodsReceivalApi.AddItemToGoodsReceivalOrder(id,
            new AddItemToGoodsReceivalOrderRequest(item.Id, new ItemQuantity()
            {
                Quantity = quantity,
                UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece
            })));

        if (cart == null)
            return false;

        var cartModel = GoodsReceivalOrderCartModel.FromBackendCart(cart);
        // First throws if the returned cart has no line with this item id, and it takes the
        // earliest line if several match.
        cartModel.LastUpdatedLineId = cart.Lines.First(x => x.Item.Id == item.Id).Id;
        appState.Cart.Set(cartModel);
        return true;
    }

    public async Task<bool> UpdateCartLineInGoodsReceivalOrder(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure)
    {
        if (appState.Cart.State == null) return false;

        var id = appState.Cart.State.Id;
        var cart = await HandleApiCall(() => goodsReceivalApi.UpdateGoodsReceivalOrderCartLine(id, new UpdateGoodsReceivalOrderCartLineRequest(
            cartLineId, new ItemQuantity()
            {
                Quantity = quantity,
                UnitOfMeasure = unitOfMeasure ?? UnitOfMeasure.Piece
            })));
        
        if (cart == null)
            return false;
        
        var cartModel = GoodsReceivalOrderCartModel.FromBackendCart(cart);
        // The edited line keeps its id, so the id passed in is recorded as the last updated line
        // and the returned cart is not searched.
        cartModel.LastUpdatedLineId = cartLineId;
        appState.Cart.Set(cartModel);

        return true;
    }

    public async Task<bool> DeleteItemFromGoodsReceivalOrder(Guid cartLineId)
    {
        if (appState.Cart.State == null) return false;

        var cart = await HandleApiCall(() => goodsReceivalApi.RemoveItemFromGoodsReceivalOrder(
            appState.Cart.State.Id, new RemoveItemFromGoodsReceivalOrderRequest(cartLineId)));
        if (cart == null)
            return false;
            
        // Unlike adding or updating, removing a line leaves LastUpdatedLineId at whatever
        // FromBackendCart sets.
        appState.Cart.Set(GoodsReceivalOrderCartModel.FromBackendCart(cart));
        return true;
    }
    
    public async Task<bool> CompleteGoodsReceivalOrder(string? comment = null)
    {
        if (appState.Cart.State == null) return false;

        var result = await HandleApiCall(() => goodsReceivalApi.SubmitGoodsReceivalOrder(
            appState.Cart.State.Id, new SubmitGoodsReceivalOrderRequest {Comment = comment}));
        if (result == null) return false;
        
        // The shared cart is cleared only once the backend returns a result for the submit. A null
        // result keeps the cart open.
        appState.Cart.Reset();
        return true;
    }

    public async Task<bool> DeleteGoodsReceivalOrder()
    {
        if (appState.Cart.State == null) return false;

        var result = await HandleApiCall(() => goodsReceivalApi.DeleteGoodsReceivalOrder(
            appState.Cart.State.Id));
        if(result == null) return false;
        
        // As with submitting, the local cart is reset only after a non-null reply.
        appState.Cart.Reset();
        return true;
    }
    
    public async Task<bool> PauseGoodsReceivalOrderCart()
    {
        if (appState.Cart.State == null) return false;
        
        var id = appState.Cart.State.Id;
        // Sends true here, while ResumeGoodsReceivalOrderCart sends false to the same endpoint.
        // The call's result is not checked, so the shared cart is reset and true is returned even
        // when HandleApiCall yields null.
        await HandleApiCall(() => goodsReceivalApi.UpdateGoodsReceivalOrderCart(id, new UpdateGoodsReceivalOrderRequest(true)));

        appState.Cart.Reset();
        return true;
    }
    
    public async Task<bool> CheckAllGoodsReceivalOrderCart()
    {
        if (appState.Cart.State == null) return false;
        
        // The backend returns the whole updated cart, which replaces the shared one without
        // marking a last updated line.
        var cart = await HandleApiCall(() => goodsReceivalApi.CheckAll(appState.Cart.State.Id));
        if (cart == null) return false;
        
        appState.Cart.Set(GoodsReceivalOrderCartModel.FromBackendCart(cart));
        return true;
    }
    
    public async Task<bool> ResetCountGoodsReceivalOrderCart()
    {
        if (appState.Cart.State == null) return false;
        
        // Handled the same way as CheckAll: the returned cart replaces the shared one as a whole.
        var cart = await HandleApiCall(() => goodsReceivalApi.ResetCount(appState.Cart.State.Id));
        if (cart == null) return false;
        
        appState.Cart.Set(GoodsReceivalOrderCartModel.FromBackendCart(cart));
        return true;
    }
    
    private async Task<InStoreBackend.Contracts.GoodsReceival.Orders.GoodsReceivalOrderCart?> CreateGoodsReceivalOrderCart(GoodsReceivalHeader orderHeader)
    {
        var storeNumber = appState.CurrentStore.State.StoreNumber;
        
        return await HandleApiCall(() => goodsReceivalApi.CreateGoodsReceivalOrder(
             new CreateGoodsReceivalOrderRequest(
                 appState.CurrentStore.State.StoreNumber,
                 orderHeader.Id)));
    }
    
    private async Task<InStoreBackend.Contracts.GoodsReceival.Orders.GoodsReceivalOrderCart?> ResumeGoodsReceivalOrderCart(GoodsReceivalHeader orderHeader)
    {
        // A paused order must already carry a cart id. Without one this throws instead of
        // returning null, and the exception passes out of CreateNewGoodsReceivalOrder.
        var cartId = orderHeader.CartId ?? throw new Exception("CartId is null");
        
        return await HandleApiCall(() => goodsReceivalApi.UpdateGoodsReceivalOrderCart(
             cartId, new UpdateGoodsReceivalOrderRequest(false)));
    }
    
    private async Task<InStoreBackend.Contracts.GoodsReceival.Orders.GoodsReceivalOrderCart?> CheckOwnerAndReturnCart(GoodsReceivalHeader orderHeader)
    {
        // The comparison is ordinal, so user names that differ only in case count as different
        // pickers. When no user is set, the name compared is null.
        if (string.Equals(appState.User.State?.UserName, orderHeader.Picker, StringComparison.Ordinal))
            return await GetGoodsReceivalOrder(orderHeader);
            
        await popupService.DisplayInformationPopup(
            LanguageService.Instance["Transaction_GoodsReceival_InProgress_Title"],
            string.Format(LanguageService.Instance["Transaction_InProgress_Message"], orderHeader.Picker),
            LanguageService.Instance["Ok"]);
        // This null makes CreateNewGoodsReceivalOrder return false after the popup is shown.
        return null;
    }
    
    private async Task<InStoreBackend.Contracts.GoodsReceival.Orders.GoodsReceivalOrderCart?> GetGoodsReceivalOrder(GoodsReceivalHeader orderHeader)
    {
        // Fetching needs the order's existing cart id, and a missing id throws just as it does
        // when resuming.
        var cartId = orderHeader.CartId ?? throw new Exception("CartId is null");
        
        return await HandleApiCall(() => goodsReceivalApi.GetGoodsReceivalOrder(
            cartId));
    }

    /// <summary>
    /// Looks up one order by its number in the current store and maps it to the app's header model.
    /// Null means the call yielded nothing.
    /// </summary>
    public async Task<GoodsReceivalHeader?> GetRequiredGoodsReceivalOrder(int orderNumber)
    {
        var storeNumber = appState.CurrentStore.State.StoreNumber;
        
        var result = await HandleApiCall(() => goodsReceivalApi.GetOrder(storeNumber, orderNumber));
        if (result == null)
            return null;
        
        return GoodsReceivalHeader.FromBackendOrderHeader(result);
    }
}
