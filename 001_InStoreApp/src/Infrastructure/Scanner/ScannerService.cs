#if ANDROID
using InStoreApp.Platforms.Android;
using InStoreApp.Platforms.Android.Scanner.DataWedge;
using InStoreApp.Platforms.Android.Scanner.Honeywell;
#endif

namespace InStoreApp.Infrastructure.Scanner;

public class ScannerService : IScannerService
{
    private readonly IScannerService? _scanner;

    public ScannerService()
    {
#if ANDROID
        // Outside MainActivity no scanner is set and every member becomes a no-op, with HasScanner
        // false.
        if (Platform.CurrentActivity is not MainActivity mainActivity)
            return;

        // The handler lives on the activity so every ScannerService instance shares one scanner;
        // Init runs on each construction.
        mainActivity.Scanner ??= CreateScannerHandler();
        mainActivity.Scanner?.Init();
        _scanner = mainActivity.Scanner;
#else
        DeviceScanner.Current.Init();
        _scanner = DeviceScanner.Current;
#endif
    }

    public bool HasScanner => _scanner?.HasScanner == true;

    public void Enable()
    {
        _scanner?.Enable();
    }

    public void Disable()
    {
        _scanner?.Disable();
    }

    /// <summary>
    /// Handlers are attached straight to the shared scanner, so they must be removed to avoid calls
    /// after a page is gone.
    /// </summary>
    public event EventHandler<ItemScanned>? OnItemScanned
    {
        add
        {
            if (_scanner != null) _scanner.OnItemScanned += value;
        }

        remove
        {
            if (_scanner != null) _scanner.OnItemScanned -= value;
        }
    }

#if ANDROID
    private static IScannerImplementation? CreateScannerHandler()
    {
        // These must match the DataWedge profile and intent action configured on the device, or no
        // scans arrive.
        const string dataWedgeProfileName = "InStoreApp";
        const string dataWedgeIntentAction = "cloud.welnora.instore.dw";

        // Only CT37 and CT40 Honeywell models use the Honeywell driver; every other device falls
        // back to DataWedge.
        if (DeviceInfo.Manufacturer == "Honeywell" && DeviceInfo.Model is "CT37" or "CT40")
            return new HoneywellScanner();

        return new DataWedgeScanner(dataWedgeProfileName, dataWedgeIntentAction);
    }
#endif
}
