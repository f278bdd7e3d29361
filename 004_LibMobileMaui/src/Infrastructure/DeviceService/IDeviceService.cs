/*
 * Supplies a device identifier and opens a URL in a browser.
 */
namespace LibMobileMaui.Infrastructure.DeviceService;

public interface IDeviceService
{
    string DeviceId { get; }

    Task OpenBrowser(string url);
}
