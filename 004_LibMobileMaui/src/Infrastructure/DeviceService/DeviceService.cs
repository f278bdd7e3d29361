#if ANDROID
using Android.App;
using Android.Content;
using Android.Provider;
#endif

namespace LibMobileMaui.Infrastructure.DeviceService;

public class DeviceService : IDeviceService
{
    public string DeviceId
    {
        get
        {
#if ANDROID
            // Falls back to an empty string when the platform returns no Android ID.
            return Settings.Secure.GetString(Application.Context.ContentResolver,
                Settings.Secure.AndroidId) ?? string.Empty;
#else
            // Only Android has a device ID here.
            return string.Empty;
#endif
        }
    }

    public Task OpenBrowser(string url)
    {
        return Browser.Default.OpenAsync(url);
    }
}
