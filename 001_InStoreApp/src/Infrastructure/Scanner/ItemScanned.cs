/*
 * Holds one scan's raw data and label type, plus a messenger message that carries a scan as its
 * value.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace InStoreApp.Infrastructure.Scanner;

public class ItemScanned
{
    public string Data { get; set; }
    public ScanLabelType LabelType { get; set; }
}

public class ItemScannedEvent : ValueChangedMessage<ItemScanned>
{
    public ItemScannedEvent(ItemScanned value) : base(value)
    {
    }
}
