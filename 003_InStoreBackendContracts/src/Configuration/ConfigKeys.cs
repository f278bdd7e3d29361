namespace InStoreBackend.Contracts.Configuration;

/// <summary>
/// Keys of the store configuration options the app reads.
/// </summary>
public static class ConfigKeys
{
    public const string InactivityTimeoutMinutes = "InactivityTimeoutMinutes";
}
