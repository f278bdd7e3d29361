using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace LibMobileMaui.Infrastructure.Telemetry;

/// <summary>
/// Stamps every telemetry item with the app's version and the device it runs on.
/// </summary>
public class MauiAppTelemetryInitializer : ITelemetryInitializer
{
    public void Initialize(ITelemetry telemetry)
    {
        var context = telemetry.Context;

        context.Component.Version ??= AppInfo.Current.VersionString;
        context.Device.Model ??= DeviceInfo.Current.Model;
        context.Device.OemName ??= DeviceInfo.Current.Manufacturer;
        context.Device.OperatingSystem ??= $"{DeviceInfo.Current.Platform} {DeviceInfo.Current.VersionString}";
    }
}
