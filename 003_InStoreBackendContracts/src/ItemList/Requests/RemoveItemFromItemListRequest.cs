/*
 * Holds the id of the cart line to remove from an item list.
 */
using System;

namespace InStoreBackend.Contracts.ItemList.Requests;

public record RemoveItemFromItemListRequest(Guid CartLineId)
{
    public Guid CartLineId { get; set; } = CartLineId;
}
