/*
 * Names the count list line to remove by its cart line Guid.
 */
using System;

namespace InStoreBackend.Contracts.CountList.Requests;

public class RemoveItemFromCountListRequest
{
    public RemoveItemFromCountListRequest(Guid cartLineId) => CartLineId = cartLineId;
    public Guid CartLineId { get; set; }
}
