// Stand-in for the BarcodeScanning.Native.Maui package (not served here): only the members this project calls.
namespace BarcodeScanning;

/// <summary>One barcode the camera read.</summary>
public class BarcodeResult
{
    public string? RawValue { get; init; }
}
