/*
 * Carries the item id, quantity and optional numeric reason code for adding an internal transfer
 * line.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.InternalTransfer.Request;

public record AddItemToInternalTransferRequest(
    long           ItemId,
    ItemQuantity   Quantity,
    int? ReasonCode)
{
    /// <summary>
    /// Unlike the init-only properties, the item id can be reassigned after construction.
    /// </summary>
    public long ItemId { get; set; } = ItemId;
    public int? ReasonCode { get; init; } = ReasonCode;
    public ItemQuantity Quantity { get; init; } = Quantity;
}
