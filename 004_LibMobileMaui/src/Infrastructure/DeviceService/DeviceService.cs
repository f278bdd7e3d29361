using Android.App;
using Android.Content;
using Android.Provider;

namespace LibMobileMaui.Infrastructure.DeviceService;

public class DeviceService : IDeviceService
{
    public string DeviceId
    {
        get
        {
            // Falls back to an empty string when the platform returns no Android ID.
            return Settings.Secure.GetString(Application.Context.ContentResolver,
                Settings.Secure.AndroidId) ?? string.Empty;
        }
    }

    public Task OpenBrowser(string url)
    {
        return Browser.Default.OpenAsync(url);
    }
}
