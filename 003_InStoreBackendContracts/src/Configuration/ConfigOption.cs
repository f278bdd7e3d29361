/*
 * One key/value option of a store's configuration; Value may be null.
 */
namespace InStoreBackend.Contracts.Configuration;

public class ConfigOption
{
    public string Key { get; set; } = string.Empty;
    public string? Value { get; set; }
}
