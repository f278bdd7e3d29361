/*
 * Turns a Honeywell barcode broadcast into an ItemScanned and hands it both to the optional
 * callback given by its creator and to the default weak-reference messenger.
 */
using System;
using Android.Content;
using Android.Media;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Infrastructure.Scanner;

namespace InStoreApp.Platforms.Android.Scanner.Honeywell;

[BroadcastReceiver(Enabled = true, Exported = true)]
public class HoneywellScanReceiver : BroadcastReceiver
{
    private readonly Action<ItemScanned>? _onItemScanned;

    /// <summary>
    /// Parameterless form for Android's own instantiation; without a callback, only the messenger
    /// receives scans.
    /// </summary>
    public HoneywellScanReceiver()
    {
        
    }

    public HoneywellScanReceiver(Action<ItemScanned>? onItemScanned)
    {
        _onItemScanned = onItemScanned;
    }

    public override void OnReceive(Context? context, Intent? intent)
    {
        if (intent is null || intent.Action != HoneywellScanner.BarcodeDataActionName)
            return;

        // Surrounding whitespace is trimmed, and a missing data extra leaves Data null.
        var data = intent.GetStringExtra("data")?.Trim();
        var codeId = intent.GetStringExtra("codeId");

        var scanData = new ItemScanned
        {
            Data = data,
            LabelType = HoneywellSymbologyMapper.Map(codeId)
        };

        _onItemScanned?.Invoke(scanData);

        WeakReferenceMessenger.Default.Send(new ItemScannedEvent(scanData));
    }
}
