namespace InStoreBackend.Contracts.Configuration;

/// <summary>
/// The configuration of one store: a list of key/value options.
/// </summary>
public class AppConfig
{
    public IEnumerable<ConfigOption> Options { get; set; } = [];
}
