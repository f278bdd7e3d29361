// Stand-in backend: routes of ItemListApiClient (api/itemList/). An item list is a named list of
// items (the cart has no name field: the name is kept in its Comment); submitting moves no stock.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ItemList;
using InStoreBackend.Contracts.ItemList.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class ItemListRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<ItemListCart, ItemListCartLine>(store);
        var group = api.MapGroup("itemList");

        static string Name(string? name) => string.IsNullOrWhiteSpace(name)
            ? throw ApiException.BadRequest(InStoreApiErrorCode.ItemListWrongName, "An item list needs a name")
            : name.Trim();

        group.MapPost("", (HttpContext context, CreateItemListRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.ItemList);
            return carts.Create(new ItemListCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), []) { Comment = Name(request.Name) });
        });
        carts.MapCommon(group, _ => { }, updatedPrices: false);
        // An item already on the list is not added twice.
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToItemListRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var item = store.Item(request.ItemId);
                if (cart.Lines.All(l => l.Item.Id != item.Item.Id))
                {
                    var line = new ItemListCartLine(Guid.NewGuid(), item.Item);
                    store.SetPrices(line);
                    cart.Lines.Add(line);
                }
            }));
        group.MapPut("{cartId:guid}/changeName", (HttpContext context, Guid cartId, ChangeItemListNameRequest request) =>
            carts.Change(context, cartId, cart => cart.Comment = Name(request.Name)));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromItemListRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<ItemListCart, ItemListCartLine>.RemoveLine(cart, request.CartLineId)));
    }
}
