/*
 * Turns scan broadcasts whose action equals the configured scanner action into an ItemScanned
 * holding the scanned text and parsed label type. It then delivers that item twice: to the
 * optional callback and as an ItemScannedEvent on the default weak-reference messenger.
 */
using Android.Content;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Infrastructure.Scanner;

namespace InStoreApp.Platforms.Android.Scanner.DataWedge;

[BroadcastReceiver(Enabled = true, Exported = true)]
public class DataWedgeScanReceiver : BroadcastReceiver
{
    private readonly Action<ItemScanned> _onScanned;

    public DataWedgeScanReceiver()
    {
    }

    public DataWedgeScanReceiver(Action<ItemScanned> onScanned)
    {
        _onScanned = onScanned;
    }

    public override void OnReceive(Context? context, Intent? intent)
    {
        // A null action gives null, which is not true, so such intents are ignored along with
        // every other action.
        if (intent == null || intent.Action?.Equals(DataWedgeConstants.ScannerActionName) != true)
        {
            return;
        }

        ItemScanned itemScanned = new()
        {
            Data = intent.GetStringExtra("com.symbol.datawedge.data_string"),
            LabelType = DataWedgeConstants.ParseScanLabelType(intent.GetStringExtra("com.symbol.datawedge.label_type"))
        };

        _onScanned?.Invoke(itemScanned);

        WeakReferenceMessenger.Default.Send(new ItemScannedEvent(itemScanned));
    }
}
