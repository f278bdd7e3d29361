/*
 * Carries the cart line id, new quantity and optional reason code for changing an internal
 * transfer line.
 */
using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.InternalTransfer.Request;

public record UpdateInternalTransferCartLineRequest(
    Guid CartLineId, ItemQuantity Quantity, int? ReasonCode)
{
    /// <summary>
    /// Only the line id has a setter; quantity and reason code are init-only.
    /// </summary>
    public Guid CartLineId { get; set; } = CartLineId;
    public int? ReasonCode { get; init; } = ReasonCode;
    public ItemQuantity Quantity { get; init; } = Quantity;
}
