// Stand-in for the BarcodeScanning.Native.Maui package (not served here): only the members this project calls.
namespace BarcodeScanning;

public static class AppHostBuilderExtensions
{
    /// <summary>Nothing to set up: CameraView needs no platform handler here.</summary>
    public static MauiAppBuilder UseBarcodeScanning(this MauiAppBuilder builder) => builder;
}
