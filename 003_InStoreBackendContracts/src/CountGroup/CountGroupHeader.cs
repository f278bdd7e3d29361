using System;

namespace InStoreBackend.Contracts.CountGroup;

public class CountGroupHeader
{
    /// <summary>
    /// Status defaults to New. Name, picker, cart id and counted lines stay unset until assigned.
    /// </summary>
    public CountGroupHeader(int id, int numberOfItems, CountGroupStatus status = CountGroupStatus.New)
    {
        Id = id;
        NumberOfItems = numberOfItems;
        Status = status;
    }

    public int Id { get; set; }

    public string Name { get; set; }

    public CountGroupStatus Status { get; set; }

    public DateTime CreatedDate { get; set; }

    public int NumberOfItems { get; set; }

    public int NumberOfItemsCounted { get; set; }

    public string? Picker { get; set; }

    public Guid? CartId { get; set; }
}
