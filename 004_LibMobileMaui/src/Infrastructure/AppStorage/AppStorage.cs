/*
 * Wraps MAUI Preferences as string storage, saving objects as JSON text and reading them back
 * typed.
 */
using System.Text.Json;

namespace LibMobileMaui.Infrastructure.AppStorage;

public class AppStorage : IAppStorage
{
    public bool ContainsKey(string key) => Preferences.ContainsKey(key);

    public void Set(string key, string value) => Preferences.Set(key, value);

    /// <summary>
    /// Objects are stored as serialized JSON, so Get&lt;T&gt; is the matching way to read them
    /// back.
    /// </summary>
    public void Set(string key, object value)
    {
        var json = JsonSerializer.Serialize(value);
        Preferences.Set(key, json);
    }

    public string? Get(string key, string? defaultValue = null) =>
        Preferences.Get(key, defaultValue);

    /// <summary>
    /// Enum types are parsed from the stored name, others from JSON; a missing key yields
    /// defaultValue, but any parse or deserialization error yields default(T) instead.
    /// </summary>
    public T Get<T>(string key, T defaultValue = default!)
    {
        try
        {
            var json = Preferences.Get(key, null);

            if (defaultValue is Enum)
            {
                if (!string.IsNullOrWhiteSpace(json))
                    return (T)Enum.Parse(typeof(T), json);
            }

            return json != null
                ? JsonSerializer.Deserialize<T>(json) : defaultValue;
        }
        catch
        {
            return default!;
        }
    }
    
    public void Remove(string key) => Preferences.Remove(key);
    
    public void Clear() => Preferences.Clear();
}
