// Stand-ins for the phone services MAUI Essentials leaves unimplemented on plain net10.0:
// preferences and secure storage in memory, app/device/network facts, and the system browser
// that a web sign-in opens.
using System.Collections.Concurrent;
using System.Net;
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Authentication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace InStore.Host;

public static class Essentials
{
    /// <summary>Hands each stand-in to the internal setter MAUI keeps for a platform.</summary>
    public static void Install(UiThread ui)
    {
        // MainThread asks the first delegate whether the caller is on the UI thread and hands work
        // to the second, so MainThread calls made from background tasks run through the host's
        // UiThread queue.
        Set(typeof(MainThread), "SetCustomImplementation", (Func<bool>)(() => ui.IsCurrent), (Action<Action>)(a => ui.Post(a)));
        Set(typeof(Preferences), "SetDefault", new MemoryPreferences());
        Set(typeof(SecureStorage), "SetDefault", new MemorySecureStorage());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo());
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(WebAuthenticator), "SetDefault", new HostBrowser());
    }

    /// <summary>
    /// Finds the setter by name among static methods, public or not, and invokes it with no target.
    /// If no method has that name, GetMethod returns null and Install throws
    /// NullReferenceException.
    /// </summary>
    private static void Set(Type type, string method, params object[] args) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, args);

    private sealed class MemoryPreferences : IPreferences
    {
        private readonly ConcurrentDictionary<string, object?> _values = new();
        /// <summary>
        /// Interpolating a null sharedName gives an empty string, so key "token" is stored as
        /// "/token" without a shared name and as "auth/token" with sharedName "auth".
        /// </summary>
        private static string Key(string key, string? sharedName) => $"{sharedName}/{key}";
        public bool ContainsKey(string key, string? sharedName) => _values.ContainsKey(Key(key, sharedName));
        public void Remove(string key, string? sharedName) => _values.TryRemove(Key(key, sharedName), out _);
        public void Clear(string? sharedName)
        {
            // Removes only keys starting with sharedName plus a slash, so with null only unshared
            // keys go. Keys is a snapshot, so removing inside the loop is allowed.
            foreach (var key in _values.Keys.Where(k => k.StartsWith($"{sharedName}/"))) _values.TryRemove(key, out _);
        }
        public void Set<T>(string key, T value, string? sharedName) => _values[Key(key, sharedName)] = value;
        /// <summary>
        /// Returns the stored value only when its runtime type is T. After Set("n", 5),
        /// Get&lt;long&gt;("n", 0) gives 0, because a boxed int is not a long; a stored null also
        /// falls back to defaultValue.
        /// </summary>
        public T Get<T>(string key, T defaultValue, string? sharedName) =>
            _values.TryGetValue(Key(key, sharedName), out var value) && value is T typed ? typed : defaultValue;
    }

    private sealed class MemorySecureStorage : ISecureStorage
    {
        private readonly ConcurrentDictionary<string, string> _values = new();
        public Task<string?> GetAsync(string key) => Task.FromResult(_values.TryGetValue(key, out var v) ? v : null);
        public Task SetAsync(string key, string value)
        {
            _values[key] = value;
            return Task.CompletedTask;
        }
        public bool Remove(string key) => _values.TryRemove(key, out _);
        public void RemoveAll() => _values.Clear();
    }

    private sealed class HostAppInfo : IAppInfo
    {
        public string PackageName => "instore.host";
        public string Name => "InStore";
        public string VersionString => "1.0.0";
        public Version Version => new(1, 0, 0);
        public string BuildString => "1";
        public void ShowSettingsUI() { }
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Unpackaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    private sealed class HostDeviceInfo : IDeviceInfo
    {
        public string Model => "host";
        public string Manufacturer => "host";
        public string Name => Environment.MachineName;
        public string VersionString => Environment.OSVersion.VersionString;
        public Version Version => Environment.OSVersion.Version;
        /// <summary>
        /// The platform name is the target framework text, so the telemetry initializer reports the
        /// operating system as "net10.0" followed by the host's OS version string.
        /// </summary>
        public DevicePlatform Platform => DevicePlatform.Create("net10.0");
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    private sealed class HostConnectivity : IConnectivity
    {
        /// <summary>
        /// The network always looks reachable over a wired link, and the event's accessors drop
        /// every handler, so subscribers are never called back.
        /// </summary>
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.Ethernet];
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        public event EventHandler<ConnectivityChangedEventArgs>? ConnectivityChanged { add { } remove { } }
    }

    /// <summary>
    /// The system browser of a web sign-in: it follows the sign-in page's redirects until the
    /// address comes back to the app's callback, and hands that address back.
    /// </summary>
    private sealed class HostBrowser : IWebAuthenticator
    {
        public Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions webAuthenticatorOptions) =>
            AuthenticateAsync(webAuthenticatorOptions, CancellationToken.None);

        public async Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options, CancellationToken cancellationToken)
        {
            // Automatic redirects are off so each hop's Location can be compared with the callback
            // before it is requested. The cookie container carries session cookies from one hop to
            // the next.
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
            var address = options.Url!;
            // At most ten requests are made. The address taken from the tenth response's Location
            // is never checked, and the loop then throws.
            for (var hop = 0; hop < 10; hop++)
            {
                if (address.ToString().StartsWith(options.CallbackUrl!.ToString(), StringComparison.OrdinalIgnoreCase))
                    return new WebAuthenticatorResult(address);
                using var response = await http.GetAsync(address, cancellationToken);
                // Any answer without a Location header, a success page included, ends sign-in as
                // cancelled. TaskCanceledException is an OperationCanceledException, so callers'
                // cancellation handling catches it.
                if (response.Headers.Location is not { } next)
                    throw new TaskCanceledException($"The sign-in page answered {(int)response.StatusCode} without sending the browser back.");
                address = next.IsAbsoluteUri ? next : new Uri(address, next);
            }
            throw new TaskCanceledException("Too many redirects.");
        }
    }
}
