/*
 * Drives a Honeywell scanner entirely through broadcasts to the device's data collection service.
 * Init builds a receiver whose callback raises OnItemScanned and registers it for the barcode
 * action. It then claims the scanner so decoded scans arrive as that action, and leaves scanning
 * disabled until Enable. OnPause and OnDestroy unregister and release, and OnResume registers the
 * same receiver again and reclaims, so Init has to run before the first resume.
 */
using System;
using Android.Content;
using Android.OS;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Infrastructure.Scanner;
using Microsoft.Maui.ApplicationModel;

namespace InStoreApp.Platforms.Android.Scanner.Honeywell;

public class HoneywellScanner : IScannerImplementation
{
    private const string ClaimScannerActionName = "com.honeywell.aidc.action.ACTION_CLAIM_SCANNER";
    private const string ReleaseScannerActionName = "com.honeywell.aidc.action.ACTION_RELEASE_SCANNER";
    private const string ControlScannerActionName = "com.honeywell.aidc.action.ACTION_CONTROL_SCANNER";

    /// <summary>
    /// Public because the receiver filters on it. ClaimScanner also asks the service to send scans
    /// with this action, so both sides must agree.
    /// </summary>
    public const string BarcodeDataActionName = "cloud.welnora.instore.honeywell.BARCODE_DATA";

    private HoneywellScanReceiver? _scanReceiver;
    /// <summary>
    /// Tracks registration so that a second cleanup, such as a pause followed by destroy, does not
    /// unregister twice, which Android rejects with an exception.
    /// </summary>
    private bool _receiverRegistered;

    public event EventHandler<ItemScanned>? OnItemScanned;

    public void Enable() => SetScannerEnabled(true);

    public void Disable() => SetScannerEnabled(false);

    /// <summary>
    /// True once Init has created the receiver; it says nothing about scanner hardware.
    /// </summary>
    public bool HasScanner => _scanReceiver is not null;

    public void Init()
    {
        _scanReceiver = new HoneywellScanReceiver((item) =>
        {
            OnItemScanned?.Invoke(this, item);
        });
        var filter = new IntentFilter();
        filter.AddAction(BarcodeDataActionName);

        // Exported so that broadcasts from the service's separate package can reach the receiver
        // on Android 14 and later.
        Platform.AppContext.RegisterBroadcastReceiver(_scanReceiver, filter, true);
        _receiverRegistered = true;

        ClaimScanner();
        SetScannerEnabled(false);
    }

    public void OnDestroy()
    {
        CleanUpScanner();
    }

    public void OnPause()
    {
        CleanUpScanner();
    }

    public void OnResume()
    {
        Platform.AppContext.RegisterBroadcastReceiver(_scanReceiver, new IntentFilter(BarcodeDataActionName), true);
        _receiverRegistered = true;
        ClaimScanner();
    }

    private static void ClaimScanner()
    {
        var properties = new Bundle();
        properties.PutBoolean("DPR_DATA_INTENT", true);
        properties.PutString("DPR_DATA_INTENT_ACTION", BarcodeDataActionName);

        using var i = new Intent();
        i.SetAction(ClaimScannerActionName);
        i.SetPackage("com.intermec.datacollectionservice");
        i.PutExtra("com.honeywell.aidc.extra.EXTRA_PROFILE", "DEFAULT");
        i.PutExtra("com.honeywell.aidc.extra.EXTRA_SCANNER", "dcs.scanner.imager");
        i.PutExtra("com.honeywell.aidc.extra.EXTRA_PROPERTIES", properties);
        Platform.AppContext.SendBroadcast(i);
    }

    private static void ReleaseScanner()
    {
        using var i = new Intent();
        i.SetAction(ReleaseScannerActionName);
        i.SetPackage("com.intermec.datacollectionservice");

        Platform.AppContext.SendBroadcast(i);
    }

    private static void SetScannerEnabled(bool enabled)
    {
        using var i = new Intent();

        i.SetAction(ControlScannerActionName);
        i.PutExtra("com.honeywell.aidc.extra.EXTRA_SCAN", enabled);

        Platform.AppContext.SendBroadcast(i);
    }

    private void CleanUpScanner()
    {
        if (_receiverRegistered)
        {
            Platform.AppContext.UnregisterReceiver(_scanReceiver);
            _receiverRegistered = false;
        }
        // Release is sent whether or not a receiver was registered.
        ReleaseScanner();
    }
}
