/*
 * Holds the name and store number for a new item list; both remain settable.
 */
using System;

namespace InStoreBackend.Contracts.ItemList.Requests;

public record CreateItemListRequest(String Name, int StoreNumber)
{
    public String Name { get; set; } = Name;
    public int StoreNumber { get; set; } = StoreNumber;
}
