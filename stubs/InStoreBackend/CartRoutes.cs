// Stand-in backend: what every cart type shares - create, look up (owner only), change, and the
// routes get / delete / pause / resume / submit / updatedPrices that each cart client calls.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend;

/// <summary>The comment every submit request carries (other fields are not kept).</summary>
public sealed record SubmitBody(string? Comment);

public sealed class CartRoutes<TCart, TLine> where TCart : BaseCart<TLine> where TLine : BaseCartLine
{
    private readonly BackendStore _store;

    public CartRoutes(BackendStore store)
    {
        _store = store;
        store.PausedCartQueries.Add(owner => store.Carts.Values.OfType<TCart>()
            .Where(c => c.Owner == owner && c.Status == CartStatus.Paused)
            .Select(c => new CartHeader { Id = c.Id, TransactionType = c.TransactionType, ModifiedDate = store.CartModified[c.Id] }));
    }

    /// <summary>Keeps a new cart: active, no lines.</summary>
    public IResult Create(TCart cart)
    {
        cart.Lines = new List<TLine>();
        cart.Status = CartStatus.Active;
        cart.CreatedDate = DateTime.UtcNow;
        _store.Carts[cart.Id] = cart;
        _store.Touch(cart.Id);
        return Results.Ok(cart);
    }

    /// <summary>The user's own cart of this type; deleted ones are gone.</summary>
    public TCart Get(HttpContext context, Guid cartId)
    {
        if (!_store.Carts.TryGetValue(cartId, out var found) || found is not TCart cart || cart.Status == CartStatus.Deleted)
            throw ApiException.NotFound(InStoreApiErrorCode.CartNotFound, $"Cart {cartId} not found");
        if (cart.Owner != context.UserId())
            throw new ApiException(StatusCodes.Status403Forbidden, InStoreApiErrorCode.WrongOwner, $"Cart {cartId} belongs to another user");
        return cart;
    }

    /// <summary>Applies a change to a cart that is not yet submitted, and answers the cart.</summary>
    public IResult Change(HttpContext context, Guid cartId, Action<TCart> change)
    {
        var cart = Get(context, cartId);
        if (cart.Status == CartStatus.Submitted)
            throw ApiException.BadRequest(InStoreApiErrorCode.CartSubmitted, $"Cart {cartId} is already submitted");
        change(cart);
        _store.Touch(cartId);
        return Results.Ok(cart);
    }

    public static TLine Line(TCart cart, Guid cartLineId) =>
        cart.Lines.FirstOrDefault(l => l.Id == cartLineId)
        ?? throw ApiException.NotFound(InStoreApiErrorCode.CartLineNotFound, $"Line {cartLineId} not found");

    public static void RemoveLine(TCart cart, Guid cartLineId) => cart.Lines.Remove(Line(cart, cartLineId));

    /// <summary>
    /// GET {id}, DELETE {id}, POST {id}/submit (runs <paramref name="submit"/>, then marks the cart
    /// Submitted), and, where the client has them, POST {id}/pause and {id}/resume and
    /// GET {id}/updatedPrices.
    /// </summary>
    public void MapCommon(RouteGroupBuilder group, Action<TCart> submit, bool pauseResume = true, bool updatedPrices = true)
    {
        group.MapGet("{cartId:guid}", (HttpContext context, Guid cartId) => Results.Ok(Get(context, cartId)));
        group.MapDelete("{cartId:guid}", (HttpContext context, Guid cartId) =>
            Change(context, cartId, c => c.Status = CartStatus.Deleted));
        group.MapPost("{cartId:guid}/submit", (HttpContext context, Guid cartId, [FromBody] SubmitBody? body) =>
            Change(context, cartId, c =>
            {
                // An empty comment (the finish page's untouched field) keeps the one held, where
                // an item list keeps its name.
                c.Comment = string.IsNullOrEmpty(body?.Comment) ? c.Comment : body.Comment;
                submit(c);
                c.Status = CartStatus.Submitted;
            }));
        if (pauseResume)
        {
            group.MapPost("{cartId:guid}/pause", (HttpContext context, Guid cartId) => Change(context, cartId, c => c.Status = CartStatus.Paused));
            group.MapPost("{cartId:guid}/resume", (HttpContext context, Guid cartId) => Change(context, cartId, c => c.Status = CartStatus.Active));
        }
        if (updatedPrices)
        {
            group.MapGet("{cartId:guid}/updatedPrices", (HttpContext context, Guid cartId) =>
                Change(context, cartId, c =>
                {
                    foreach (var line in c.Lines.OfType<ItemCartLine>())
                        _store.SetPrices(line);
                }));
        }
    }
}
