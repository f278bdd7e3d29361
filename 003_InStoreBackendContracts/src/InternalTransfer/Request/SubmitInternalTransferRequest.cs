/*
 * Holds an optional comment for submitting an internal transfer.
 */
using System;

namespace InStoreBackend.Contracts.InternalTransfer.Request;

public record SubmitInternalTransferRequest
{
    public String? Comment { get; set; }
}
