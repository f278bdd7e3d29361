/*
 * Names the source and destination stores for a new internal transfer.
 */
namespace InStoreBackend.Contracts.InternalTransfer.Request;

public record CreateInternalTransferRequest(
    int StoreNumber,
    int DestinationStoreNumber);
