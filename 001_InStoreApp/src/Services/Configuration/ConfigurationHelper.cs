using System.ComponentModel;
using InStoreBackend.Contracts.Configuration;

namespace InStoreApp.Services.Configuration;

/// <summary>
/// Helpers for reading app configuration options.
/// </summary>
public static class ConfigurationHelper
{
    /// <summary>
    /// Returns the value of the provided key cast to the provided type
    /// </summary>
    /// <typeparam name="T">The type to cast the value to</typeparam>
    /// <param name="options">The list of config options</param>
    /// <param name="key">The key to look for</param>
    public static T? GetValueByKey<T>(this IEnumerable<ConfigOption>? options, string key)
    {
        try
        {
            // The first option whose key matches, ignoring case, is used; later duplicates are
            // ignored.
            var configOption = options?.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
            if (configOption is not null)
            {
                var typeConverter = TypeDescriptor.GetConverter(typeof(T));
                if (typeConverter.CanConvertFrom(typeof(string)))
                {
                    // Conversion failures are caught below, so a bad value gives default(T), for
                    // example 0 for int, and never an exception.
                    return (T?)typeConverter.ConvertFromString(configOption.Value);
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }

        return default;
    }
}
