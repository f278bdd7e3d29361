/*
 * Builds the app configuration from backend AppConfig, keeping all options and turning
 * AllowDecimalValueInPieces into a bool.
 */
using InStoreBackend.Contracts.Configuration;

namespace InStoreApp.Models.Configuration;

public class ConfigurationModel
{
    public bool AllowDecimalValueInPieces { get; set; }
    public required IEnumerable<ConfigOption> Options { get; set; }

    public static ConfigurationModel FromBackendConfiguration(AppConfig configuration)
    {
        // The key match ignores case and takes the first match; a missing key or a value that
        // doesn't parse gives false.
        var allowDecimalValueInPieces = configuration.Options.FirstOrDefault(o => string.Equals(o.Key, "AllowDecimalValueInPieces", StringComparison.OrdinalIgnoreCase));
        return new ConfigurationModel
        {
            AllowDecimalValueInPieces = bool.TryParse(allowDecimalValueInPieces?.Value, out bool result) && result,
            Options = configuration.Options,
        };
    }
}
