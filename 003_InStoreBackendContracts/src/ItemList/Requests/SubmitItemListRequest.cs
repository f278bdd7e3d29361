/*
 * Holds an optional comment for submitting an item list.
 */
using System;

namespace InStoreBackend.Contracts.ItemList.Requests;

public record SubmitItemListRequest
{
    public String? Comment { get; set; }
}
