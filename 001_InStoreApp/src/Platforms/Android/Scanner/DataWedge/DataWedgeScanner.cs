/*
 * Connects the DataWedge scanner to the app. The constructor writes the profile and action names
 * into the static DataWedgeConstants, so every receiver uses the names from the most recently
 * created instance. Init must run first: it creates both receivers, registers the profile receiver
 * for result broadcasts, requests the profile list (whose reply sets HasScanner), and registers
 * the scan receiver. OnPause unregisters the scan receiver and OnResume registers it again, while
 * OnDestroy unregisters the profile receiver. Enable and Disable switch the scanner input plugin
 * on and off.
 */
using Android.Content;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Infrastructure.Scanner;

namespace InStoreApp.Platforms.Android.Scanner.DataWedge;

public class DataWedgeScanner : IScannerImplementation, IScannerService
{
    private DataWedgeProfileReceiver _dataWedgeProfileReceiver;
    private DataWedgeScanReceiver _scanResultReceiver;

    /// <summary>
    /// Stays false until a profile-list reply arrives. Only the profile receiver's callback sets
    /// it, and only to true.
    /// </summary>
    public bool HasScanner { get; private set; }

    public event EventHandler<ItemScanned>? OnItemScanned;

    public DataWedgeScanner(string scannerProfileName, string scannerActionName)
    {
        DataWedgeConstants.ScannerProfileName = scannerProfileName;
        DataWedgeConstants.ScannerActionName = scannerActionName;
    }

    public void Init()
    {
        _dataWedgeProfileReceiver = new DataWedgeProfileReceiver(hasScanner => HasScanner = hasScanner);

        // Scans raise this event with the scanner as sender. The scan receiver also publishes an
        // ItemScannedEvent message on its own.
        _scanResultReceiver = new DataWedgeScanReceiver(item => OnItemScanned?.Invoke(this, item));

        IntentFilter filter = new();
        filter.AddAction("com.symbol.datawedge.api.RESULT_ACTION");
        filter.AddCategory(Intent.CategoryDefault);
        ScannerUtilities.RegisterBroadcastReceiver(Platform.AppContext, _dataWedgeProfileReceiver, filter, true);

        // Sent after the profile receiver is registered so that the reply is not missed.
        ScannerUtilities.SendScannerIntentWithExtra("com.symbol.datawedge.api.ACTION", "com.symbol.datawedge.api.GET_PROFILES_LIST", "");

        RegisterScanReceiver();
    }

    public void Disable()
    {
        ScannerUtilities.SendScannerIntentWithExtra("com.symbol.datawedge.api.ACTION", "com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "DISABLE_PLUGIN");
    }

    public void Enable()
    {
        ScannerUtilities.SendScannerIntentWithExtra("com.symbol.datawedge.api.ACTION", "com.symbol.datawedge.api.SCANNER_INPUT_PLUGIN", "ENABLE_PLUGIN");
    }

    public void OnResume()
    {
        RegisterScanReceiver();
    }

    public void OnDestroy()
    {
        // Android's UnregisterReceiver throws if the receiver is not currently registered, so this
        // requires a prior Init.
        Platform.AppContext.UnregisterReceiver(_dataWedgeProfileReceiver);
    }

    public void OnPause()
    {
        // Calling OnPause twice without an OnResume in between would unregister a receiver that is
        // no longer registered, and Android throws in that case.
        Platform.AppContext.UnregisterReceiver(_scanResultReceiver);
    }

    private void RegisterScanReceiver()
    {
        IntentFilter scannerDataIntentFilter = new();
        scannerDataIntentFilter.AddCategory(Intent.CategoryDefault);
        scannerDataIntentFilter.AddAction(DataWedgeConstants.ScannerActionName);
        ScannerUtilities.RegisterBroadcastReceiver(Platform.AppContext, _scanResultReceiver, scannerDataIntentFilter, true);
    }
}
