/*
 * Names the count group line to remove by its cart line Guid.
 */
using System;

namespace InStoreBackend.Contracts.CountGroup.Requests;

public class RemoveItemFromCountGroupRequest
{
    public RemoveItemFromCountGroupRequest(Guid cartLineId) => CartLineId = cartLineId;
    public Guid CartLineId { get; set; }
}
