using CommunityToolkit.Mvvm.Messaging;

namespace InStoreApp.Infrastructure.Scanner;

/// <summary>
/// The net10.0 counterpart of the handheld's built-in scanner (a device): whoever stands in for the
/// device hands each read code to Read, and it is delivered as the Android receivers deliver it.
/// </summary>
public class DeviceScanner : IScannerImplementation
{
    private bool _enabled = true;

    public static DeviceScanner Current { get; } = new();

    public bool HasScanner { get; private set; }

    public event EventHandler<ItemScanned>? OnItemScanned;

    public void Init() => HasScanner = true;

    public void Enable() => _enabled = true;

    public void Disable() => _enabled = false;

    public void OnPause() => _enabled = false;

    public void OnResume() => _enabled = true;

    public void OnDestroy() => HasScanner = false;

    public void Read(string data)
    {
        if (!HasScanner || !_enabled)
        {
            return;
        }

        ItemScanned itemScanned = new()
        {
            Data = data,
            LabelType = data.StartsWith('{') ? ScanLabelType.QRCODE : data.Length == 13 && data.All(char.IsDigit) ? ScanLabelType.EAN13 : ScanLabelType.CODE128
        };
        OnItemScanned?.Invoke(this, itemScanned);
        WeakReferenceMessenger.Default.Send(new ItemScannedEvent(itemScanned));
    }
}
